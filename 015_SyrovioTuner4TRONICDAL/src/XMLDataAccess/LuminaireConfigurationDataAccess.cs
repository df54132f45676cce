using System;
using System.IO;
using System.Linq;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads and writes luminaire configuration files (*.osrtul): a zip package holding the
    /// configuration as an encrypted XML entry beside the files zipped with it (the luminaire
    /// image).
    /// </summary>
    public class LuminaireConfigurationDataAccess : XMLDataAccessBase<LuminaireConfiguration>
    {
        /// <summary>
        /// Name of the configuration entry in the package.
        /// </summary>
        private const string EntryName = "LuminaireConfiguration.xml";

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
                return ".osrtul";
            }
        }
        #endregion

        #region Methods: Serialization

        public override LuminaireConfiguration Open(string fileName, ref String[] extractedFiles)
        {
            return Open(fileName, true, ref extractedFiles);
        }

        /// <summary>
        /// The package entries carry their own encryption, so the flag is not used. extractedFiles
        /// returns the paths of all extracted entries.
        /// </summary>
        public override LuminaireConfiguration Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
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
                string entry = extractedFiles.First(x => Path.GetFileName(x) == EntryName);
                return DeSerializePlainFile(entry) as LuminaireConfiguration;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(LuminaireConfiguration serializedObject, string fileName, params string[] filesToBeZipped)
        {
            return Save(serializedObject, fileName, true, filesToBeZipped);
        }

        /// <summary>
        /// Bad arguments throw, but a failure while writing is logged and reported as false.
        /// </summary>
        public override bool Save(LuminaireConfiguration serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }
            if (serializedObject == null)
            {
                throw new ArgumentNullException("Luminaire configuration is null");
            }

            try
            {
                SerializePackage(serializedObject, fileName, EntryName, filesToBeZipped);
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
