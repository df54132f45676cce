namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Properties;
    using Syrovio.Wpf.Controls.GenericAboutControl.ViewModel;

    /// <summary>
    /// Backend of the about dialog: EULA, connected device and diagnose data.
    /// </summary>
    public class AboutDialogVM : DialogVM
    {
        public override string Title
        {
            get { return Resources.ResourceManager.GetString("IDS_ApplicationTitle"); }
        }

        public string EulaPath { get; set; }

        /// <summary>
        /// Gets or sets the connected devices; null when none is connected.
        /// </summary>
        public AboutDeviceViewModel[] DeviceVM { get; set; }

        public DiagnoseViewModel DiagnoseVM { get; set; }
    }

    /// <summary>
    /// Data of a connected device shown in the about dialog.
    /// </summary>
    public class AboutDeviceViewModel
    {
        public string DeviceTypeName { get; set; }

        public string FirmwareVersion { get; set; }

        public string ProtocolVersion { get; set; }

        public string Gtin { get; set; }
    }
}
