using System;
using System.IO;
using System.Linq;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads device description files (*.osrtud or *.xml), plain or encrypted, and imports
    /// them from zip packages; saving is not supported and throws.
    /// </summary>
    public sealed class DeviceDescriptionDataAccess : XMLDataAccessBase<ECGDescriptions>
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
                return ".osrtud";
            }
        }
        #endregion

        #region Methods: Serialization

        public override ECGDescriptions Open(string fileName, ref String[] extractedFiles)
        {
            return Open(fileName, false, ref extractedFiles);
        }

        /// <summary>
        /// Device description folders hold *.xml as well as *.osrtud files, so the extension is
        /// not checked. Throws on a missing file or a failed read.
        /// </summary>
        public override ECGDescriptions Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
        {
            if (File.Exists(fileName) == false)
            {
                throw new FileNotFoundException(fileName);
            }

            try
            {
                if (isFileEncrypted)
                    return DeSerializeEncryptedFile(fileName) as ECGDescriptions;
                else
                    return DeSerializePlainFile(fileName) as ECGDescriptions;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        /// <summary>
        /// Extracts a device description package and opens its *.osrtud entry, else its first
        /// *.xml entry. extractedFiles returns the paths of all extracted entries.
        /// </summary>
        public ECGDescriptions ImportDD(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
        {
            if (File.Exists(fileName) == false)
            {
                throw new FileNotFoundException(fileName);
            }

            extractedFiles = ExtractPackage(fileName);
            string ddFile = extractedFiles.FirstOrDefault(x => Path.GetExtension(x).Equals(".osrtud", StringComparison.OrdinalIgnoreCase))
                ?? extractedFiles.First(x => Path.GetExtension(x).Equals(".xml", StringComparison.OrdinalIgnoreCase));
            string[] noFiles = null;
            return Open(ddFile, isFileEncrypted, ref noFiles);
        }

        public override bool Save(ECGDescriptions serializedObject, string fileName, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        public override bool Save(ECGDescriptions serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
