/*
 * Reads ECG compatibility parameters from an XML file, plain or encrypted, using the base class
 * deserializers. The two-argument Open forwards to the three-argument one with encryption off.
 * That overload validates the format, confirms the file exists, then deserializes and casts the
 * result. Any deserialization error is logged and rethrown, wrapped with the file name.
 */
using System;
using System.IO;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    public sealed class DeviceXMLDataAccess : XMLDataAccessBase<ECGCompatibility>
    {
        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                return FileFormats.DaliECGParameters;
            }
        }
        #endregion
 
        #region Methods: Serialization

        /// <summary>
        /// This function is used to open ECG parameters format
        /// file from the disk
        /// </summary>
        /// <param name="fileName">The file to be opened</param>
        /// <returns>An instance of ECG parameters object or null</returns>

        public override ECGCompatibility Open(string fileName, ref String[] extractedFiles)
        {
            // Forwards with isFileEncrypted set to false; extractedFiles is never assigned on
            // either path.
            return Open(fileName,false,ref extractedFiles);
        }

        public override ECGCompatibility Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
        {
            // A failed format check throws a plain Exception, so callers catching by type need the
            // base type.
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
                // A result of a different type becomes null through the `as` cast rather than an
                // exception.
                if (isFileEncrypted)
                    return DeSerializeEncryptedFile(fileName) as ECGCompatibility;
                else
                    return DeSerializePlainFile(fileName) as ECGCompatibility;
            } 
            catch (Exception e)
            {
                // The error is logged before it is wrapped, and the wrapper keeps it as
                // InnerException.
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(ECGCompatibility serializedObject, string fileName, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        public override bool Save(ECGCompatibility serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }
        #endregion
        }
}
