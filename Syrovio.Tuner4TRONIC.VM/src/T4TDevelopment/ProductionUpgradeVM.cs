namespace Syrovio.Tuner4TRONIC.VM.T4TDevelopment
{
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.BL;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Communication;
    using Syrovio.Tuner4TRONIC.DataModel;
    using System;
    using System.IO;

    /// <summary>
    /// Class ProductionUpgradeVM
    /// </summary>
    public class ProductionUpgradeVM : IDisposable
    {
        /// <summary>
        /// The luminaire production bl
        /// </summary>
        private LuminaireProductionBL luminaireProductionBL;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionUpgradeVM"/> class.
        /// </summary>
        public ProductionUpgradeVM()
        {
            this.luminaireProductionBL = new LuminaireProductionBL();
        }

        /// <summary>
        /// Gets or sets the upgrade succeeded file count.
        /// </summary>
        public int UpgradeSucceededFileCount { get; set; }

        /// <summary>
        /// Gets or sets the alreadyupgraded file count.
        /// </summary>
        public int AlreadyupgradedFileCount { get; set; }

        /// <summary>
        /// Opens the production file.
        /// </summary>
        /// <param name="luminaireProductionfileName">Name of the luminaire productionfile.</param>
        public ApplicationConstants.ProductionFileUpgradeStatus OpenProductionFile(string luminaireProductionfileName)
        {
            // The outer try only rethrows, so any exception from the upgrade call below reaches
            // the caller unchanged.
            try
            {
                string[] warnings = null;
                ApplicationConstants.ProductionFileUpgradeStatus upgradeStatus = ApplicationConstants.ProductionFileUpgradeStatus.None;

                // Stays empty unless the open succeeds; the delete below runs only when upgrade is
                // true, which requires the backup name to have been set.
                string backupFileName = string.Empty;
                // Upgrade runs only when the file opened, is not version 4 and is writable; any
                // exception while opening or copying leaves this false and the status None.
                bool upgrade = false;

                //Opening the file to check the version compatibility and taking backup if it is file version<4
                try
                {
                    string[] tractiveWLCWarnings = null;
                    LuminaireDescription luminaire = this.luminaireProductionBL.Open(luminaireProductionfileName, ref tractiveWLCWarnings, true, null);
                    // The backup sits beside the original with its extension replaced, so an
                    // existing backup of the same name is overwritten by the copy below.
                    backupFileName = Path.ChangeExtension(luminaireProductionfileName, ".osrtup.backup");

                    // Version 4 counts as current; any other version, including higher ones, is
                    // treated as needing an upgrade.
                    if (luminaire.Version == 4)
                    {
                        upgrade = false;
                        upgradeStatus = ApplicationConstants.ProductionFileUpgradeStatus.AlreadyUpgraded;
                    }
                    else
                    {
                     
                        //check for readonly wcs file
                        if (ApplicationConstants.CheckFileIsReadOnly(luminaireProductionfileName))
                        {
                            upgrade = false;
                            upgradeStatus = ApplicationConstants.ProductionFileUpgradeStatus.FailedToUpgradeReadOnly;
                        }
                        else
                        {
                            //Taking backup before upgrade
                            File.Copy(luminaireProductionfileName, backupFileName, true);
                            // Set only after the copy succeeds, so an upgrade never starts without
                            // a backup on disk.
                            upgrade = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Open and copy failures are logged rather than thrown, and the method then
                    // returns None.
                    Tools.Logging.LogBook.Add(LogCategory.ApplicationError, Tools.Logging.LogType.Error, ex.Message);
                }

                if (upgrade)
                {
                    //Upgrade production file
                    this.luminaireProductionBL.Upgrade(
                        luminaireProductionfileName,
                        ref warnings,
                        ref upgradeStatus,
                        true,
                        ApplicationConstants.AppModes.Production);
                    try
                    {
                        if (upgradeStatus == ApplicationConstants.ProductionFileUpgradeStatus.FailedToUpgradeReadOnly
                            || upgradeStatus == ApplicationConstants.ProductionFileUpgradeStatus.FailedToUpgrade)
                        {
                            // Attributes are reset first because the backup copies the source's
                            // attributes, and deleting a read-only file fails.
                            File.SetAttributes(backupFileName, FileAttributes.Normal);
                            File.Delete(backupFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        Tools.Logging.LogBook.Add(LogCategory.ApplicationError, Tools.Logging.LogType.Error, ex.Message);
                    }
                }

                // Callers get None, AlreadyUpgraded, FailedToUpgradeReadOnly or whatever status
                // the upgrade call reported.
                return upgradeStatus;
            }
            catch
            {
                throw;
            }
        }

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // No finalizer is declared, so the false path of Dispose(bool) is never taken here.
            this.Dispose(true);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.luminaireProductionBL != null)
                {
                    // The field is not cleared, so a second Dispose call disposes the same
                    // instance again.
                    this.luminaireProductionBL.Dispose();
                }
            }
        }
        #endregion

    }
}
