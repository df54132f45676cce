/*
 * Loads and stores a cloud configuration object as an XML file, plain or encrypted, through the
 * serialization helpers of XMLDataAccessBase. Both Open overloads end in the three-argument one,
 * which checks the file format and then that the file exists before it deserializes. Both Save
 * overloads end in the four-argument one, which checks its arguments before writing. Read failures
 * are logged and rethrown wrapped; write failures are logged and reported as false.
 */
using System;
using System.IO;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    public class CloudConfigurationXMLDataAccess : XMLDataAccessBase<CloudConfig>
    {

        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                return FileFormats.CloudConfigFormat;
            }
        }
        #endregion
 
        #region Methods: Serialization

        public override CloudConfig Open (string fileName, ref String[] extractedFiles)
        {            
            // Treats the file as unencrypted; extractedFiles is passed through and never assigned.
            return Open(fileName,false,ref extractedFiles);
        }

        public override CloudConfig Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles )
        {
            // The format check runs before the existence check, so a wrong format is reported even
            // when the file is also missing.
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
                // The `as` casts give null instead of an exception when the file deserializes to
                // some other type.
                if (isFileEncrypted)
                    return DeSerializeEncryptedFile(fileName) as CloudConfig;
                else 
                    return DeSerializePlainFile(fileName) as CloudConfig;
            } 
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                // After logging, the failure is rethrown with the file name in the message and the
                // original exception kept as InnerException.
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(CloudConfig serializedObject, string fileName, params string[] filesToBeZipped)
        {
            return Save(serializedObject, fileName,false, filesToBeZipped);
        }

        public override bool Save(CloudConfig serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            // These checks sit outside the try, so they reach the caller as exceptions instead of
            // becoming a false result.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }
            if (serializedObject == null)
            {
                throw new ArgumentNullException("Cloud config Details is null");
            }

            try
            {
                if (encryptFile)
                { 
                        SerializeEncryptedFile(serializedObject, fileName);
                }
                else
                {
                    // Plain files are written as UTF-8, and the two nulls leave out the namespace
                    // prefix and URI that the license key and luminaire results accessors pass.
                    SerializePlainFile(serializedObject, fileName, "UTF-8", null, null);
                }
                return true;
            }
            catch (Exception e)
            {
                // Any serialization error is logged and turned into false, so callers must check
                // the return value.
                LogBook.Add(LogType.Error, e);
                return false;
            }
        }
        #endregion
        }
}
