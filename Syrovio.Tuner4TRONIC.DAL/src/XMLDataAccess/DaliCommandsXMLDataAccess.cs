using System;
using System.IO;
using System.Text;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Saves DALI command sequences; opening and formatting are not supported and throw.
    /// </summary>
    public class DaliCommandsXMLDataAccess : XMLDataAccessBase<DALISequence>, IDaliSequenceFormatInterface
    {
        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                return FileFormats.DaliCommandsFormat;
            }
        }
        #endregion
 
        #region Methods: Serialization

        public override DALISequence Open(string fileName, ref String[] extractedFiles)
        {
            throw new NotImplementedException();
        }

        public override DALISequence Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This function is used to save a Dali sequence to the disk
        /// </summary>
        /// <param name="serializedObject">Dali sequence object to be saved</param>
        /// <param name="fileName">The file name</param>
        /// <returns>True if file is saved else false</returns>
        /// <exception cref="ArgumentNullException">Thrown when Dali sequence 
        /// object passed to the function is null</exception>
        /// <exception cref="ArgumentException">Thrown when the file name passed
        /// function is empty</exception>
        public override bool Save(DALISequence serializedObject, string fileName, params string[] filesToBeZipped)
        {
            return Save(serializedObject, fileName, false, filesToBeZipped);
        }

        /// <summary>
        /// Empty file names and null sequences throw; failures while writing are logged and return
        /// false instead of propagating.
        /// </summary>
        public override bool Save(DALISequence serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }
            if (serializedObject == null)
            {
                throw new ArgumentNullException("Dali commands object is null");
            }

            try
            {
                if (encryptFile)
                {
                    SerializeEncryptedFile(serializedObject, fileName);
                }
                else
                {
                    // The xsi prefix is declared for the XML Schema instance namespace so that
                    // type attributes in the output use that prefix.
                    SerializePlainFile(serializedObject, fileName, "UTF-8", "xsi", "http://www.w3.org/2001/XMLSchema-instance");
                }
                return true;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                return false;
            }
        }

        /// <summary>
        /// Always throws, so callers of the interface cannot rely on a formatted sequence from this
        /// class.
        /// </summary>
        public bool GenerateFormattedDaliSequence(DALISequence dalisequence, ref StringBuilder daliData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This function is used to save a Dali sequence object to the disk.
        /// When this function is called raw data is not considered.
        /// </summary>
        /// <param name="dalisequence">Dali sequence serialized object to be saved </param>
        /// <param name="fileName"> The file name </param>
        /// <returns>True if file is saved else false</returns>
        /// <exception cref="ArgumentNullException">Thrown when Dali sequence 
        /// object passed to the function is null</exception>
        /// <exception cref = "ArgumentException" > Thrown when the file name passed
        /// function is empty</exception>
        public bool SaveDaliSequence(DALISequence dalisequence, string fileName)
        {
            // The null is passed as the params array itself, so the saver receives a null
            // filesToBeZipped rather than an empty array.
            return Save(dalisequence, fileName, false, null);
        } 

        /// <summary>
        /// This function is used to save a Dali sequence object to the disk.
        /// When this function is called raw data is not considered.
        /// </summary>
        /// <param name="dalisequence">Dali sequence serialized object to be saved </param>
        /// <param name="fileName"> The file name to be saved</param>
        /// <param name="daliData">The Dali sequence that is formatted</param>
        /// <returns>True if file is saved else false</returns>
        /// <exception cref="ArgumentNullException">Thrown when dali sequence 
        /// object passed to the function is null</exception>
        /// <exception cref="ArgumentException">Thrown when the file name passed to
        /// function is empty</exception>
        public bool SaveDaliSequence(DALISequence dalisequence, string fileName, ref StringBuilder daliData)
        {
            // The daliData argument is ignored; this overload behaves exactly like the
            // two-argument one and never fills the builder.
            return Save(dalisequence, fileName, false, null);
        }
        #endregion
        }
}
