/*
 * Opens a feature license information file stored as XML, optionally encrypted, and returns it as
 * a FeatureLicenseInfo. The short Open overload defaults to unencrypted and delegates to the full
 * one. The full overload checks the format and then existence, and picks the encrypted or plain
 * deserializer from the base class. Errors inside deserialization are logged and rethrown with the
 * file name.
 */
using System;
using System.IO;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    public class LicenseInfoDetailsDataAccess : XMLDataAccessBase<FeatureLicenseInfo>
    {

        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                return FileFormats.LicenseInfoFormat;
            }
        }
        #endregion
 
        #region Methods: Serialization

        public override FeatureLicenseInfo Open (string fileName, ref String[] extractedFiles)
        {
            // Plain-file path; extractedFiles passes through unchanged.
            return Open(fileName,false,ref extractedFiles);
        }

        public override FeatureLicenseInfo Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
        {
            if (ValidFileFormat(fileName) == false)
            {
                throw new Exception("Invalid file format");
            }

            if (File.Exists(fileName) == false)
            {
                // A missing file raises FileNotFoundException with the path as its message.
                throw new FileNotFoundException(fileName);
            }

            try
            {
                // If the deserialized object is not a FeatureLicenseInfo, the `as` cast yields
                // null.
                if(isFileEncrypted)
                    return DeSerializeEncryptedFile(fileName) as FeatureLicenseInfo;
                else
                    return DeSerializePlainFile(fileName) as FeatureLicenseInfo;
            } 
            catch (Exception e)
            {
                // The original exception becomes InnerException of the new one.
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(FeatureLicenseInfo serializedObject, string fileName, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        public override bool Save(FeatureLicenseInfo serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        #endregion
        }
}
