/*
 * Opens an OEM resources file stored as XML, plain or encrypted, and returns it as OEMResources.
 * The short Open overload delegates with encryption off. The full overload checks the format and
 * existence, then deserializes through the base class. Failures are logged and rethrown, wrapped
 * with the file name.
 */
using System;
using System.IO;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    public class OEMResourcesDataAccess : XMLDataAccessBase<OEMResources>
    {

        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                return FileFormats.OEMResourceFormat;
            }
        }

        #endregion

        #region Methods: Serialization

        public override OEMResources Open (string fileName, ref String[] extractedFiles)
        {            
            // Unencrypted path; extractedFiles is passed on unchanged.
            return Open(fileName,false,ref extractedFiles);
        }
        public override OEMResources Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
        {
            if (ValidFileFormat(fileName) == false)
            {
                throw new Exception("Invalid file format");
            }

            if (File.Exists(fileName) == false)
            {
                // A missing file raises FileNotFoundException carrying the path.
                throw new FileNotFoundException(fileName);
            }

            try
            {
                // If the file holds another type, the `as` cast returns null.
                if (isFileEncrypted)
                    return DeSerializeEncryptedFile(fileName) as OEMResources;
                else 
                    return DeSerializePlainFile(fileName) as OEMResources;
            } 
            catch (Exception e)
            {
                // Logged first, then rethrown with the original exception as InnerException.
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(OEMResources serializedObject, string fileName, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        public override bool Save(OEMResources serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        #endregion
        }
}
