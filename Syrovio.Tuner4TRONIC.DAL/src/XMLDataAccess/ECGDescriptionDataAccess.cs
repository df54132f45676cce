using System;
using System.IO;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads and writes ECG files (*.osrtue): a zip package holding the ECG descriptions as an
    /// encrypted device description entry (*.osrtud) beside the files zipped with it, the same
    /// layout a device description import reads.
    /// </summary>
    public class ECGDescriptionDataAccess : XMLPackageDataAccessBase<ECGDescriptions>
    {
        #region Properties

        protected override string FileExtension
        {
            get
            {
                return ".osrtue";
            }
        }

        protected override string NullObjectMessage
        {
            get
            {
                return "ECG descriptions are null";
            }
        }
        #endregion

        #region Methods: Serialization

        protected override ECGDescriptions ReadEntries(string[] extractedFiles)
        {
            string entry = extractedFiles.First(x => Path.GetExtension(x).Equals(".osrtud", StringComparison.OrdinalIgnoreCase));
            return DeSerializePlainFile(entry) as ECGDescriptions;
        }

        protected override void WritePackage(ECGDescriptions serializedObject, string fileName, string[] filesToBeZipped)
        {
            SerializePackage(serializedObject, fileName, Path.GetFileNameWithoutExtension(fileName) + ".osrtud", filesToBeZipped);
        }
        #endregion
    }
}
