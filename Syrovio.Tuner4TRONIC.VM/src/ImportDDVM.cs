/*
 * Imports a packaged ECG device description chosen by the user. The business layer extracts the
 * package, and this view model then picks the description file and the device image from the
 * extracted entries, checks the version and the image name, and copies both files into the
 * application's description and image folders. When a description with the same target name
 * already exists, serial numbers decide whether the copy happens silently or only after a Yes/No
 * prompt. An unreadable existing file leads to a separate overwrite prompt. Failures inside the
 * import are caught and shown as error dialogs, and the extraction folder is removed in a finally
 * block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Wpf.Controls;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Class ImportDD.
    /// </summary>
    public class ImportDDVM : BaseVM
    {
        /// <summary>
        /// The device description bl
        /// </summary>
        private readonly DeviceDescriptionBL deviceDescriptionBL;

        /// <summary>
        /// Holds the import icon path; it is refreshed on every read of ImportECGDescriptionFile.
        /// </summary>
        private string importECGDescriptionFile;
        /// <summary>
        /// Created up front so that bindings find an open-file dialog instance before anything
        /// assigns one.
        /// </summary>
        private DialogViewModel.OpenFileVM openFileVMInstance = new DialogViewModel.OpenFileVM();

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportDDVM" /> class.
        /// </summary>
        public ImportDDVM()
        {         
            // Takes the business-layer object from DeviceDescriptionBL.Instance; every extraction
            // and parse in this class goes through it.
            deviceDescriptionBL = DeviceDescriptionBL.Instance;
        }

        public DialogViewModel.OpenFileVM OpenFileVMInstance
        {
            get
            {
                return this.openFileVMInstance;
            }

            set
            {
                this.openFileVMInstance = value;
                this.RaisePropertyChanged(() => OpenFileVMInstance);
            }
        }

        public string ImportECGDescriptionFile
        {
            get
            {
                // Resolves the icon path on each read and stores it in the field, so the field
                // always holds the result of the last read.
                importECGDescriptionFile = ResourceHandler.GetCommonImagePath("importECGDescriptionFile.png");
                return importECGDescriptionFile;
            }
        }
        #endregion

        #region public method
        /// <summary>
        /// ECG Description file import.
        /// </summary>
        /// <param name="path">File to be imported.</param>
        public void ImportDDFile(string path)
        {
            // Public entry point. All validation, dialogs and cleanup happen inside the private
            // import routine, which reports errors instead of rethrowing them.
            this.ImportECGFileFromLocation(path);
        }
        #endregion

        #region private methods
        /// <summary>
        /// This method Deletes temp folder.
        /// </summary>
        /// <param name="filePath">Selected file Path</param>
        private static void CleanTempFolder(string filePath)
        {
            // Delete temp folder
            string tempFolderPath = string.IsNullOrEmpty(filePath) ? string.Empty : Path.GetDirectoryName(filePath);
            // Deletes the whole folder that holds the given file, recursively, so callers must
            // pass a path inside the temporary extraction folder. An empty path does nothing.
            if (!string.IsNullOrEmpty(tempFolderPath) && Directory.Exists(tempFolderPath))
            {
                Directory.Delete(tempFolderPath, true);
            }
        }
        /// <summary>
        /// Imports ECG Description file from Locaiton
        /// </summary>
        /// <param name="importFileName">Imported file.</param>
        private void ImportECGFileFromLocation(string importFileName)
        {
            string sourcePath = importFileName;

            string actualFilename = Path.GetFileName(sourcePath);

            string[] unzippedFilePath = null;
            string ddcompleteFileNameInZIP = string.Empty;
            string imageCompleteNameInZIP = string.Empty;
            ECGDescriptions ecgDescriptions = null;

            try
            {
                //open the package file and extract its entries
                try
                {
                    // The business layer returns the extracted entries through the ref argument.
                    // Any exception here is reported as a decompression failure and ends the
                    // import before a description file is chosen, so the finally block has nothing
                    // to delete.
                    ecgDescriptions = this.deviceDescriptionBL.ImportDDFile(sourcePath, false ,ref unzippedFilePath);
                }
                catch (Exception)
                {
                    this.ImportFailed(Resources.Properties.Resources.IDS_FailedToDecompress, actualFilename);
                    return;
                }              

                // Entries are matched on their upper-cased extension, so letter case inside the
                // package does not matter. The format calls produce the plain literal ".OSRTUD"
                // (and ".XML" below). The first match in array order is taken.
                if (unzippedFilePath != null && unzippedFilePath.Length > 0)
                {
                    //DD and image extraction
                    ddcompleteFileNameInZIP = unzippedFilePath.Any(x => Path.GetExtension(x).ToUpper().Equals(string.Format(CultureInfo.InvariantCulture, string.Format("{0}", ".OSRTUD"), StringComparison.CurrentCulture))) 
                        ? unzippedFilePath.FirstOrDefault(x => Path.GetExtension(x).ToUpper().Equals(string.Format(CultureInfo.InvariantCulture, string.Format("{0}", ".OSRTUD"), StringComparison.CurrentCulture))) : string.Empty;

                    if (string.IsNullOrWhiteSpace(ddcompleteFileNameInZIP))
                    {
                        // Falls back to the first .XML entry, but only when no .OSRTUD entry
                        // exists.
                        ddcompleteFileNameInZIP = unzippedFilePath.Any(x => Path.GetExtension(x).ToUpper().Equals(string.Format(CultureInfo.InvariantCulture, string.Format("{0}", ".XML"), StringComparison.CurrentCulture))) 
                            ? unzippedFilePath.FirstOrDefault(x => Path.GetExtension(x).ToUpper().Equals(string.Format(CultureInfo.InvariantCulture, string.Format("{0}", ".XML"), StringComparison.CurrentCulture))) : string.Empty;                      
                    }

                    // The first .JPEG, .PNG or .JPG entry becomes the device image; any other
                    // image type counts as missing.
                    imageCompleteNameInZIP = unzippedFilePath.Any(x => Path.GetExtension(x).ToUpper().Equals(".JPEG") || Path.GetExtension(x).ToUpper().Equals(".PNG") || Path.GetExtension(x).ToUpper().Equals(".JPG")) 
                        ? unzippedFilePath.Where(x => Path.GetExtension(x).ToUpper().Equals(".JPEG") || Path.GetExtension(x).ToUpper().Equals(".PNG") || Path.GetExtension(x).ToUpper().Equals(".JPG")).FirstOrDefault() : string.Empty;
                }
                else
                {
                    // A null or empty entry list is reported the same way as a failed extraction.
                    ImportFailed(Resources.Properties.Resources.IDS_FailedToDecompress, actualFilename);
                    return;
                }

                // Checks run in this order: description file, image, version, image name. The
                // first failure shows its message and returns, and the finally block still cleans
                // up.
                if( string.IsNullOrEmpty(ddcompleteFileNameInZIP) || !File.Exists(ddcompleteFileNameInZIP))
                {
                    ImportFailed(Resources.Properties.Resources.IDS_DDFileIsMissing, actualFilename);
                    return;
                }

                if (string.IsNullOrEmpty(imageCompleteNameInZIP) || !File.Exists(imageCompleteNameInZIP))
                {
                    ImportFailed(Resources.Properties.Resources.IDS_DeviceImageMissing, actualFilename);
                    return;
                }

                string ddtargetLocationCompleteName = Path.Combine(ApplicationConstants.ApplicationDDFilesPath, Path.GetFileName(ddcompleteFileNameInZIP));
                // The stored description always gets an .xml extension, so "x.OSRTUD" lands as
                // "x.xml" in the description folder, and the existence check below looks under
                // that name.
                ddtargetLocationCompleteName = Path.ChangeExtension(ddtargetLocationCompleteName,".xml");
                string ddimageTargetLocationCompleteName = Path.Combine(ApplicationConstants.ApplicationDeviceImagePath, Path.GetFileName(imageCompleteNameInZIP));
                // Only the first description in the package is checked and compared. A null result
                // from the business layer skips the version and image-name checks.
                ECGDescription newDD = ecgDescriptions == null ? null : ecgDescriptions.ECGDescriptionsCollection[0];

                // Only version 4 is accepted; for a version 3 file the message is formatted with 3
                // and 4.
                if (newDD != null && newDD.Version != 4)
                {
                    ImportFailed(String.Format(Resources.Properties.Resources.IDS_OldDeviceDescriptorFile, newDD.Version, 4), actualFilename);
                    return;
                }

                // A non-empty image name in the metadata must equal the packaged image's file name
                // exactly, including letter case. An empty name skips this check.
                if (newDD != null && !string.IsNullOrEmpty(newDD.MetaData.ImageFileName) && !newDD.MetaData.ImageFileName.Equals(Path.GetFileName(imageCompleteNameInZIP)))
                {
                    ImportFailed(Resources.Properties.Resources.IDS_ImageNotMatching, actualFilename);
                    return;
                }

                // A description with the same target name already exists, so serial numbers decide
                // what happens. The existing serial starts at 0 and stays 0 when the existing file
                // cannot be read.
                if (File.Exists(ddtargetLocationCompleteName))
                {
                    int newDDSerialNo = newDD.Serial;
                    // If the existing file is unreadable, CheckForExistingSameDDFile may already
                    // have copied the new files after the user's OK. The 0 it then returns makes
                    // any positive new serial count as newer in the comparison that follows.
                    int existingDDSerialNo = 0;

                    // Check for same DD file exist then check existing DD is valid?

                    existingDDSerialNo = this.CheckForExistingSameDDFile(ddcompleteFileNameInZIP, imageCompleteNameInZIP, ddtargetLocationCompleteName, ddimageTargetLocationCompleteName, existingDDSerialNo, actualFilename);
                    
                    //Overwrite Existing file based on Serial Number
                    ValidateSerialNumberOfBothFiles(actualFilename, ddcompleteFileNameInZIP, imageCompleteNameInZIP, ddtargetLocationCompleteName, ddimageTargetLocationCompleteName, newDDSerialNo, existingDDSerialNo);
                }
                else
                {
                    // With no existing description the import proceeds without a prompt; the
                    // success message only adds a note when an image of the same name is replaced.
                    if (File.Exists(ddimageTargetLocationCompleteName))
                    {
                        // if exist, then overwrite after message to user
                        CopyFileToLocation(ddcompleteFileNameInZIP, ddtargetLocationCompleteName, imageCompleteNameInZIP, ddimageTargetLocationCompleteName, actualFilename, Resources.Properties.Resources.IDS_ECGImageOverwritten);
                    }
                    else
                    {
                        CopyFileToLocation(ddcompleteFileNameInZIP, ddtargetLocationCompleteName, imageCompleteNameInZIP, ddimageTargetLocationCompleteName,actualFilename);
                    }
                }               

                return;

            }
            catch(UnauthorizedAccessException ex)
            {
                // Access errors from extraction or copying get an extra hint about administrator
                // rights, and the dialog title carries no file name here.
                ImportFailed(ex.Message + Environment.NewLine + Resources.Properties.Resources.IDS_RunAsAdministratore, string.Empty);
                return;
            }

            catch (Exception ex)
            {
                // Any other exception is shown with its own message text and no file name in the
                // title.
                this.ImportFailed(ex.Message, string.Empty);
                return;
            }

            finally
            {
                // Runs on every return path above, including the early ones, and deletes the
                // folder of the selected description file. When no description file was selected
                // the path is empty and nothing is removed.
                CleanTempFolder(ddcompleteFileNameInZIP);
            }
        }

        /// <summary>
        /// Validate Serial Number Of Both Files
        /// </summary>
        /// <param name="actualFilename"></param>
        /// <param name="ddcompleteFileNameInZIP"></param>
        /// <param name="imageCompleteNameInZIP"></param>
        /// <param name="ddtargetLocationCompleteName"></param>
        /// <param name="ddimageTargetLocationCompleteName"></param>
        /// <param name="newDDSerialNo"></param>
        /// <param name="existingDDSerialNo"></param>
        private void ValidateSerialNumberOfBothFiles(string actualFilename, string ddcompleteFileNameInZIP, string imageCompleteNameInZIP, string ddtargetLocationCompleteName, string ddimageTargetLocationCompleteName, int newDDSerialNo, int existingDDSerialNo)
        {
            try
            {
                // A strictly higher new serial replaces the existing files without asking, while
                // an equal or lower serial asks first. For example, new 5 over existing 3 copies
                // at once, and new 3 over existing 3 prompts.
                if (newDDSerialNo > existingDDSerialNo)
                {
                    if (File.Exists(ddimageTargetLocationCompleteName))
                    {
                        // if exist, then overwrite after message to user
                        CopyFileToLocation(ddcompleteFileNameInZIP, ddtargetLocationCompleteName, imageCompleteNameInZIP, ddimageTargetLocationCompleteName, actualFilename, Resources.Properties.Resources.IDS_ECGImageOverwritten);
                    }
                    else
                    {
                        CopyFileToLocation(ddcompleteFileNameInZIP, ddtargetLocationCompleteName, imageCompleteNameInZIP, ddimageTargetLocationCompleteName, actualFilename);
                    }
                }
                else
                {
                    // This prompt goes through System.Windows.MessageBox directly, while success
                    // and failure messages go through DialogService.
                    MessageBoxResult result = System.Windows.MessageBox.Show(string.Format("{0} " +Resources.Properties.Resources.IDS_AlreadyExists + "\n" + Resources.Properties.Resources.IDS_Overwrite, actualFilename), Resources.Properties.Resources.IDS_ConfirmImport +" - " + actualFilename, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    // Choosing No leaves the existing files untouched and shows nothing further.
                    if (result == MessageBoxResult.Yes)
                    {
                        try
                        {
                            if (File.Exists(ddimageTargetLocationCompleteName))
                            {
                                // if exist, then overwrite after message to user
                                CopyFileToLocation(ddcompleteFileNameInZIP, ddtargetLocationCompleteName, imageCompleteNameInZIP, ddimageTargetLocationCompleteName, actualFilename, Resources.Properties.Resources.IDS_ECGImageOverwritten);
                            }
                            else
                            {
                                CopyFileToLocation(ddcompleteFileNameInZIP, ddtargetLocationCompleteName, imageCompleteNameInZIP, ddimageTargetLocationCompleteName, actualFilename);
                            }
                        }
                        catch
                        {
                            // A copy failure after confirmation shows the overwrite-failure text
                            // rather than the exception's own message.
                            ImportFailed(Resources.Properties.Resources.IDS_FailedToOverwriteDDFile, actualFilename);
                        }
                    }
                }
            }
            catch
            {
                ImportFailed(Resources.Properties.Resources.IDS_FailedToOverwriteDDFile, actualFilename);
            }
        }

        /// <summary>
        /// CopyFileToLocation to destination
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="text"></param>
        /// <param name="imagePath"></param>
        /// <param name="ddimageTargetLocation"></param>
        /// <param name="actualFilename"></param>
        private void CopyFileToLocation(string filename, string text, string imagePath, string ddimageTargetLocation, string actualFilename, string message="")
        {
            // The image is copied before the description, and both copies overwrite existing
            // targets. If the description copy throws, the image has already been replaced, no
            // success dialog appears, and the exception propagates to the caller.
            File.Copy(imagePath, ddimageTargetLocation, true);
            File.Copy(filename, text, true);
            
            // The optional message, such as the note that an image was overwritten, is appended
            // directly to the success text.
            DialogService.Show(Resources.Properties.Resources.IDS_ImportedOSRAMECGList + message, Resources.Properties.Resources.IDS_ImportECG + actualFilename, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Check For Existing SameDD File
        /// </summary>
        /// <param name="ddcompleteFileNameInZIP"></param>
        /// <param name="imageCompleteNameInZIP"></param>
        /// <param name="ddtargetLocationCompleteName"></param>
        /// <param name="ddimageTargetLocationCompleteName"></param>
        /// <param name="existingDDSerialNo"></param>
        /// <param name="actualFilename"></param>
        /// <returns></returns>
        private int CheckForExistingSameDDFile(string ddcompleteFileNameInZIP, string imageCompleteNameInZIP, string ddtargetLocationCompleteName, string ddimageTargetLocationCompleteName, int existingDDSerialNo, string actualFilename)
        {
            // Returns the existing file's serial when it parses. Otherwise it returns the
            // passed-in value unchanged, whatever the user decides.
            try
            {
                string[] dd = null;
                // Open xml file, if No exception then its well formatted file.
                existingDDSerialNo = this.deviceDescriptionBL.Open(ddtargetLocationCompleteName, false, ref dd).ECGDescriptionsCollection[0].Serial;                
            }
            catch
            {
                // if Exception in above Open method. then file is corrupted file,
                // Give Confirmation to user to replace.
                MessageBoxResult result = System.Windows.MessageBox.Show(Resources.Properties.Resources.IDS_OverwriteCorruptedFile, Resources.Properties.Resources.IDS_ConfirmImport + "-" + actualFilename, MessageBoxButton.OKCancel);
                // OK deletes the unreadable description and copies the new files right away;
                // Cancel leaves both in place.
                if (result == MessageBoxResult.OK)
                {

                    try
                    {
                        if (File.Exists(ddtargetLocationCompleteName))
                        {
                            File.Delete(ddtargetLocationCompleteName);
                        }
                        CopyFileToLocation(ddcompleteFileNameInZIP, ddtargetLocationCompleteName, imageCompleteNameInZIP, ddimageTargetLocationCompleteName, actualFilename);
                        
                    }
                    catch
                    {
                        ImportFailed(Resources.Properties.Resources.IDS_FailedToOverwriteDDFile, actualFilename);
                    }
                }
            }

            return existingDDSerialNo;
        }

        /// <summary>
        /// Import ECG file failed.
        /// </summary>
        /// <param name="strMessage">failure message.</param>
        private void ImportFailed(string strMessage, string filePath)
        {
            // The title is the import caption followed by the file name, which callers pass empty
            // for unexpected exceptions. A non-empty message is joined after the generic failure
            // text with ". ".
            DialogService.Show(string.IsNullOrEmpty(strMessage) ? Resources.Properties.Resources.IDS_ImportFailed : Resources.Properties.Resources.IDS_ImportFailed + ". " + strMessage, Resources.Properties.Resources.IDS_ImportECG + filePath, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        #endregion
    }
}
