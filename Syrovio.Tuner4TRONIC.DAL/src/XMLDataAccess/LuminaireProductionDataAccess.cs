using System.IO;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads and writes luminaire production files (*.osrtup): a zip package holding the
    /// luminaire description and its programming results as encrypted XML entries beside the
    /// files zipped with it.
    /// </summary>
    public class LuminaireProductionDataAccess : XMLPackageDataAccessBase<LuminaireDescription>
    {
        /// <summary>
        /// Names of the description and results entries in the package.
        /// </summary>
        private const string EntryName = "LuminaireDescription.xml";
        private const string ResultsEntryName = "LuminaireResults.xml";

        #region Properties

        protected override string FileExtension
        {
            get
            {
                return ".osrtup";
            }
        }

        protected override string NullObjectMessage
        {
            get
            {
                return "Luminaire description is null";
            }
        }
        #endregion

        #region Methods: Serialization

        /// <summary>
        /// A package without results gives a description whose ProgrammingResults are null.
        /// </summary>
        protected override LuminaireDescription ReadEntries(string[] extractedFiles)
        {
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

        /// <summary>
        /// The results are written beside the package first and zipped as their own entry.
        /// </summary>
        protected override void WritePackage(LuminaireDescription serializedObject, string fileName, string[] filesToBeZipped)
        {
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
            }
            finally
            {
                Directory.Delete(resultsFolder, true);
            }
        }
        #endregion
    }
}
