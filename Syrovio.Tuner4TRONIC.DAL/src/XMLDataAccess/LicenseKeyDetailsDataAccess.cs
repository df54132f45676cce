/*
 * Reads and writes feature license key objects as XML files, with optional encryption handled by
 * XMLDataAccessBase. Open and Save each have a short overload that turns encryption off and
 * forwards to the full one. Open validates the format and existence, deserializes, and after
 * logging wraps any failure in a new exception. Save validates its arguments, serializes, and
 * returns true, or returns false once an error is logged.
 */
using System;
using System.IO;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    public sealed class LicenseKeyDetailsDataAccess : XMLDataAccessBase<FeatureLicenseKey>
    {
        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                return FileFormats.LicenseKeyFormat;
            }
        }
        #endregion
 
        #region Methods: Serialization

        public override FeatureLicenseKey Open (string fileName, ref String[] extractedFiles)
        {
            // extractedFiles goes through untouched and is never assigned by the full overload.
            return Open(fileName,false,ref extractedFiles);
        }

        public override FeatureLicenseKey Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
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
                // The `as` cast returns null when the file holds some other type.
                if (isFileEncrypted)
                    return DeSerializeEncryptedFile(fileName) as FeatureLicenseKey;
                else 
                    return DeSerializePlainFile(fileName) as FeatureLicenseKey;
            } 
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(FeatureLicenseKey serializedObject, string fileName, params string[] filesToBeZipped)
        {
            // Forwards with encryption off; filesToBeZipped is passed along but not read by the
            // full overload.
            return Save(serializedObject, fileName, false,filesToBeZipped);
        }

        public override bool Save(FeatureLicenseKey serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            // The name is checked first, so a call with both a null object and an empty name
            // reports the name.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }
            if (serializedObject == null)
            {
                throw new ArgumentNullException("License Details is null");
            }

            try
            {
                if (encryptFile)
                {
                    SerializeEncryptedFile(serializedObject, fileName);
                }
                else
                {
                    // Plain output is UTF-8 and declares the standard XML Schema instance
                    // namespace under the xsi prefix.
                    SerializePlainFile(serializedObject, fileName, "UTF-8", "xsi", "http://www.w3.org/2001/XMLSchema-instance");
                }
                
                return true;
            }
            catch (Exception e)
            {
                // Serialization errors never escape; they are logged and become false.
                LogBook.Add(LogType.Error, e);
                return false;
            }
        }
        #endregion
        }
}
