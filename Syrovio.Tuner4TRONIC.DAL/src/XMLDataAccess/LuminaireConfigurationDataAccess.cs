using System.IO;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads and writes luminaire configuration files (*.osrtul): a zip package holding the
    /// configuration as an encrypted XML entry beside the files zipped with it (the luminaire
    /// image).
    /// </summary>
    public class LuminaireConfigurationDataAccess : XMLPackageDataAccessBase<LuminaireConfiguration>
    {
        /// <summary>
        /// Name of the configuration entry in the package.
        /// </summary>
        private const string EntryName = "LuminaireConfiguration.xml";

        #region Properties

        protected override string FileExtension
        {
            get
            {
                return ".osrtul";
            }
        }

        protected override string NullObjectMessage
        {
            get
            {
                return "Luminaire configuration is null";
            }
        }
        #endregion

        #region Methods: Serialization

        protected override LuminaireConfiguration ReadEntries(string[] extractedFiles)
        {
            string entry = extractedFiles.First(x => Path.GetFileName(x) == EntryName);
            return DeSerializePlainFile(entry) as LuminaireConfiguration;
        }

        protected override void WritePackage(LuminaireConfiguration serializedObject, string fileName, string[] filesToBeZipped)
        {
            SerializePackage(serializedObject, fileName, EntryName, filesToBeZipped);
        }
        #endregion
    }
}
