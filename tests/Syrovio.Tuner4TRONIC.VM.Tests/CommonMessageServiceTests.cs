/*
 * Checks the status texts and message box type that CommonMessageService gives for programming
 * states; the text can depend on the state before as well as the current one.
 */
using System;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.VM.DialogViewModel;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class CommonMessageServiceTests
    {
        /// <summary>
        /// Each row is current state, previous state and expected text; an empty text means nothing
        /// new is shown, as when the stop state repeats or device identification follows the NFC
        /// power state.
        /// </summary>
        [Theory]
        [InlineData(ProgrammingStates.LuminaireFound, ProgrammingStates.Addressing, "Too many LED Driver Devices Connected to Hardware Programmer")]
        [InlineData(ProgrammingStates.LuminaireFound, ProgrammingStates.SearchGears, "Single Driver Device Configuration")]
        [InlineData(ProgrammingStates.StopProgrammingByUserState, ProgrammingStates.None, "Programming stopped")]
        [InlineData(ProgrammingStates.StopProgrammingByUserState, ProgrammingStates.StopProgrammingByUserState, "")]
        [InlineData(ProgrammingStates.DeviceIdentification, ProgrammingStates.NFCECGPowerIsON, "")]
        [InlineData(ProgrammingStates.None, ProgrammingStates.None, "")]
        public void StatusTextDependsOnTheStateAndTheOneBefore(ProgrammingStates state, ProgrammingStates last, string expected)
        {
            Assert.Equal(expected, CommonMessageService.GetCommonProgrammingStatusMessage(state, last));
        }

        [Fact]
        public void ProgrammedLuminaireAsksForItsRemovalAndTheNextSearchForTheNextOne()
        {
            Assert.Equal("Luminaire programmed" + Environment.NewLine + "Remove Luminaire", CommonMessageService.GetCommonProgrammingStatusMessage(ProgrammingStates.WaitingForLuminaireToBeRemoved));
            // The same waiting-for-connect state gets the next-luminaire prompt because the state
            // before it was the removal wait.
            Assert.Equal("Connect next luminaire: ", CommonMessageService.GetCommonProgrammingStatusMessage(ProgrammingStates.WaitingForLuminaireToBeConnected, ProgrammingStates.WaitingForLuminaireToBeRemoved));
        }

        [Fact]
        public void FailedCounterResetIsAnError()
        {
            // The box type is a static property, so it is read right after the call that leads to
            // it.
            Assert.Equal("Reset Error counters is failed.", CommonMessageService.GetCommonProgrammingStatusMessage(ProgrammingStates.ResetMonitoringDataErrorCounterIsFailed));
            Assert.Equal(MessageBoxType.Error, CommonMessageService.ProgrammingStatusMessageBoxType);
        }
    }
}
