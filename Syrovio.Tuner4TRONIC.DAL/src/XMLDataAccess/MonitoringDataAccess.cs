using System;
using System.IO;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using System.Xml.Serialization;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads monitoring data; saving throws.
    /// </summary>
    public class MonitoringDataAccess : XMLDataAccessBase<ValuableData>
    {
        #region Properties

        private static XmlSerializer plainFileSerializer;

        public override FileFormats FileFormat
        {
            get
            {
                return FileFormats.LiveModeParameters;
            }
        }
        #endregion

        #region Methods: Serialization

        /// <summary>
        /// This function is used to open ECG live feedback format
        /// file from the disk
        /// </summary>
        /// <param name="fileName">The file to be opened</param>
        /// <returns>An instance of ECG live feedback object or null</returns>
        /// <exception cref="FileNotFoundException">Thrown when file does not exist</exception>
        public override ValuableData Open (string fileName, ref String[] extractedFiles)
        {            
            return Open(fileName,false,ref extractedFiles);
        }
 
        /// <summary>
        /// Plain files go through this class's own deserializer below; encrypted files use the base
        /// class path.
        /// </summary>
        public override ValuableData Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles)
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
                if (isFileEncrypted)
                    return DeSerializeEncryptedFile(fileName) as ValuableData;
                else 
                    return DeSerializePlainFile(fileName) as ValuableData;
            } 
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                throw new Exception("Failed to open file. File: " + fileName, e);
            }
        }

        public override bool Save(ValuableData serializedObject, string fileName, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        public override bool Save(ValuableData serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This hides the base member rather than overriding it, so the custom serializer is used
        /// only when the call is made through this type.
        /// </summary>
        protected object DeSerializePlainFile(string fileName)
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();

            //The added attributes caused issues during deserialization, hence they are ignored to bypass them.
            XmlAttributes attribs = new XmlAttributes
            {
                XmlIgnore = true
            };
            // Ignoring these members lets files whose content for them fails to deserialize still
            // load, at the cost of leaving those members unset.
            overrides.Add(typeof(MPCProperty), "Format", attribs);
            overrides.Add(typeof(MPCPropertyFormat), "ScaleValues", attribs);
            Type[] xmlIncludeTypes = new Type[]
            {
            };
            // An XmlSerializer built with overrides is not cached by the framework, so it is
            // kept in a static field and generated only once.
            if (plainFileSerializer == null)
                plainFileSerializer = new XmlSerializer(typeof(ValuableData), overrides, xmlIncludeTypes, null, null);
            XmlSerializer serializer = plainFileSerializer;
            using (StreamReader stream = new StreamReader(fileName))
            {
                // Reading BaseStream lets the serializer detect the encoding from the XML
                // declaration itself.
                return serializer.Deserialize(stream.BaseStream);
            }
        }
        #endregion
    }
}
