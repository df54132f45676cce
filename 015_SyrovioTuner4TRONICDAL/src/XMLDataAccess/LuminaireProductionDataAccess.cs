using System;
using System.IO;
using System.Linq;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads and writes luminaire production files (*.osrtup): a zip package holding the
    /// luminaire description and its programming results as encrypted XML entries beside the
    /// files zipped with it.
    /// </summary>
    public class LuminaireProductionDataAccess : XMLDataAccessBase<LuminaireDescription>
    {
        /// <summary>
        /// Names of the description and results entries in the package.
        /// </summary>
        private const string EntryName = "LuminaireDescription.xml";
        private const string ResultsEntryName = "LuminaireResults.xml";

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
                return ".osrtup";
            }
        }
        #endregion

        #region Methods: Serialization

        public override LuminaireDescription Open(string fileName, ref String[] extractedFiles)
        {
            return Open(fileName, true, ref extractedFiles);
        }

        /// <summary>
        /// The package entries carry their own encryption, so the flag is not used. A package
        /// without results gives a description whose ProgrammingResults are null.
        /// </summary>
        public override LuminaireDescription Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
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
                LuminaireDescription luminaireDescription = DeSerializePlainFile(entry) as LuminaireDescription;
                string resultsEntry = extractedFiles.FirstOrDefault(x => Path.GetFileName(x) == ResultsEntryName);
                if (luminaireDescription != null && resultsEntry != null)
                {
                    string[] noFiles = null;
                    luminaireDescription.ProgrammingResults = new LuminaireResultsDataAccess().Open(resultsEntry, ref noFiles);
                }

                return luminaireDescription;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(LuminaireDescription serializedObject, string fileName, params string[] filesToBeZipped)
        {
            return Save(serializedObject, fileName, true, filesToBeZipped);
        }

        /// <summary>
        /// Bad arguments throw, but a failure while writing is logged and reported as false.
        /// </summary>
        public override bool Save(LuminaireDescription serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }
            if (serializedObject == null)
            {
                throw new ArgumentNullException("Luminaire description is null");
            }

            // The results are written beside the package first and zipped as their own entry.
            string resultsFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string resultsFile = Path.Combine(resultsFolder, ResultsEntryName);
            try
            {
                Directory.CreateDirectory(resultsFolder);
                if (serializedObject.ProgrammingResults != null && new LuminaireResultsDataAccess().Save(serializedObject.ProgrammingResults, resultsFile))
                {
                    SerializePackage(serializedObject, fileName, EntryName, filesToBeZipped, resultsFile);
                }
                else
                {
                    SerializePackage(serializedObject, fileName, EntryName, filesToBeZipped);
                }

                return true;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                return false;
            }
            finally
            {
                Directory.Delete(resultsFolder, true);
            }
        }
        #endregion
    }
}
