using System;
using System.IO;
using System.Linq;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads and writes ECG files (*.osrtue): a zip package holding the ECG descriptions as an
    /// encrypted device description entry (*.osrtud) beside the files zipped with it, the same
    /// layout a device description import reads.
    /// </summary>
    public class ECGDescriptionDataAccess : XMLDataAccessBase<ECGDescriptions>
    {
        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                // No file format member names this format; ValidFileFormat goes by FileExtension.
                throw new InvalidOperationException();
            }
        }

        protected override string FileExtension
        {
            get
            {
                return ".osrtue";
            }
        }
        #endregion

        #region Methods: Serialization

        public override ECGDescriptions Open(string fileName, ref String[] extractedFiles)
        {
            return Open(fileName, true, ref extractedFiles);
        }

        /// <summary>
        /// The package entries carry their own encryption, so the flag is not used.
        /// </summary>
        public override ECGDescriptions Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
        {
            if (ValidFileFormat(fileName) == false)
            {
                throw new Exception("Invalid file format");
            }

            if (File.Exists(fileName) == false)
            {
                throw new FileNotFoundException(fileName);
            }

            try
            {
                extractedFiles = ExtractPackage(fileName);
                string entry = extractedFiles.First(x => Path.GetExtension(x).Equals(".osrtud", StringComparison.OrdinalIgnoreCase));
                return DeSerializePlainFile(entry) as ECGDescriptions;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(ECGDescriptions serializedObject, string fileName, params string[] filesToBeZipped)
        {
            return Save(serializedObject, fileName, true, filesToBeZipped);
        }

        /// <summary>
        /// Bad arguments throw, but a failure while writing is logged and reported as false.
        /// </summary>
        public override bool Save(ECGDescriptions serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }
            if (serializedObject == null)
            {
                throw new ArgumentNullException("ECG descriptions are null");
            }

            try
            {
                SerializePackage(serializedObject, fileName, Path.GetFileNameWithoutExtension(fileName) + ".osrtud", filesToBeZipped);
                return true;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                return false;
            }
        }
        #endregion
    }
}
