/*
 * Supplies text for an updates message box: the constructor picks a UI culture from the
 * application mode, and a property builds a production-file warning that includes the running
 * program's file version.
 */
using Syrovio.Tuner4TRONIC.Common;
using System.Diagnostics;

namespace Syrovio.Tuner4TRONIC.VM.T4TDevelopment
{
    /// <summary>
    /// View model of UpdatesMessageBox.
    /// </summary>
    public sealed class UpdatesMessageBoxVM : BaseVM
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UpdatesMessageBoxVM()
        {
            // Modes other than these two leave CultureName untouched by this constructor.
            if (ApplicationVariables.Instance.ApplicationMode == ApplicationConstants.AppModes.Production_B0_ACC)
            {
                this.CultureName = ProductionSettings.Properties.Settings.Default.CurrentUICulture;
            }
            else if (ApplicationVariables.Instance.ApplicationMode == ApplicationConstants.AppModes.Development)
            {
                this.CultureName = "en-US";
            }
        }

        /// <summary>
        /// Getter for file does not exist text.
        /// </summary>
        public string ProductionFileDoesNotExist
        {
            get
            {
                // This is read again on every get, from the entry executable's file version rather
                // than its assembly version.
                string version = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location).FileVersion;

                // The version is passed as format argument 0 to the localized warning text.
                return string.Format(Resources.Properties.Resources.IDS_ProductionFileWarning, version);
            }
        }
    }
}
