/*
 * Opens a luminaire information file stored as XML, optionally encrypted, and returns a
 * LuminaireInfo. The short Open overload assumes an unencrypted file and delegates to the full
 * one. That overload checks the format and existence first, then uses the base class's encrypted
 * or plain deserializer. Errors during deserialization are logged and rethrown, wrapped with the
 * file name.
 */
using System;
using System.IO;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    public class LuminaireInfoDataAccess : XMLDataAccessBase<LuminaireInfo>
    {

        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                return FileFormats.LuminaireInfoFormat;
            }
        }
        #endregion
 
        #region Methods: Serialization

        public override LuminaireInfo Open (string fileName, ref String[] extractedFiles)
        {            
            // Plain-file path; extractedFiles is left as it was passed.
            return Open(fileName,false,ref extractedFiles);
        }

        public override LuminaireInfo Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles )
        {
            if (ValidFileFormat(fileName) == false)
            {
                throw new Exception("Invalid file format");
            }

            if (File.Exists(fileName) == false)
            {
                // A missing file raises FileNotFoundException, with the path as its message.
                throw new FileNotFoundException(fileName);
            }

            try
            {
                // A mismatched type turns into null through `as`.
                if (isFileEncrypted)
                    return DeSerializeEncryptedFile(fileName) as LuminaireInfo;
                else
                    return DeSerializePlainFile(fileName) as LuminaireInfo;
            } 
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                // The wrapped exception keeps the original as InnerException.
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(LuminaireInfo serializedObject, string fileName, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        public override bool Save(LuminaireInfo serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }
        #endregion
        }
}
