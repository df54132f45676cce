using System;
using System.IO;
using Syrovio.Tools.Logging;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Base of the data access classes whose files are zip packages holding the object as an
    /// encrypted XML entry beside the files zipped with it. The package entries carry their own
    /// encryption, so the encryption flags are not used.
    /// </summary>
    /// <typeparam name="T">Root type of the package entry</typeparam>
    public abstract class XMLPackageDataAccessBase<T> : XMLDataAccessBase<T> where T : class
    {
        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                // No file format member names these formats; ValidFileFormat goes by FileExtension.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Message of the exception a null object to save throws.
        /// </summary>
        protected abstract string NullObjectMessage { get; }
        #endregion

        #region Methods: Serialization

        public override T Open(string fileName, ref String[] extractedFiles)
        {
            return Open(fileName, true, ref extractedFiles);
        }

        /// <summary>
        /// extractedFiles returns the paths of all extracted entries.
        /// </summary>
        public override T Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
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
                return ReadEntries(extractedFiles);
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(T serializedObject, string fileName, params string[] filesToBeZipped)
        {
            return Save(serializedObject, fileName, true, filesToBeZipped);
        }

        /// <summary>
        /// Bad arguments throw, but a failure while writing is logged and reported as false.
        /// </summary>
        public override bool Save(T serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }
            if (serializedObject == null)
            {
                throw new ArgumentNullException(NullObjectMessage);
            }

            try
            {
                WritePackage(serializedObject, fileName, filesToBeZipped);
                return true;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                return false;
            }
        }

        /// <summary>
        /// Reads the object from the entries extracted from the package.
        /// </summary>
        protected abstract T ReadEntries(string[] extractedFiles);

        /// <summary>
        /// Writes the package of the object and the files to be zipped.
        /// </summary>
        protected abstract void WritePackage(T serializedObject, string fileName, string[] filesToBeZipped);
        #endregion
    }
}
