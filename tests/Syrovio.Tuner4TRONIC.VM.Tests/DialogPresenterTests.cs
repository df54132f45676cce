using System;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class DialogPresenterTests
    {
        // With no window bound, setting IsOpen returns at once, as the modal call does when the
        // window is closed with its close button: neither the OK nor the Cancel handler has run.
        [Fact]
        public void ReportSettingsLeaveThePresenterClosed()
        {
            Assert.False(PresenterAfter(presenter => new PrinterSettingsVM(presenter, Guid.Empty).Load(true)));
        }

        [Fact]
        public void LabelPrintSettingsLeaveThePresenterClosed()
        {
            Assert.False(PresenterAfter(presenter => new LabelPrintSettingsVM(presenter, Guid.Empty).Load(true)));
        }

        [Fact]
        public void SaveWithWorkflowLeavesThePresenterClosed()
        {
            Assert.False(PresenterAfter(presenter => new WorkFlowFileVM(null, null, null, presenter, Guid.Empty).Show()));
        }

        [Fact]
        public void ProgrammingInterfacesLeaveThePresenterClosed()
        {
            Assert.False(PresenterAfter(presenter => new ProgrammingInterfacesVM(presenter, ApplicationConstants.AppModes.Development).Show(true, false, new ApplicationConstants.ProgInterfaceType[0])));
        }

        private static bool PresenterAfter(Action<DialogWindowPresenterVM> show)
        {
            var presenter = new DialogWindowPresenterVM(ApplicationConstants.AppModes.Production);
            show(presenter);
            return presenter.IsOpen;
        }
    }
}
