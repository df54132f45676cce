using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Reads, writes and deletes the plain XML files of tunable white LED modules.
    /// </summary>
    public sealed class TWLEDModuleDataAccess
    {
        #region Methods: Serialization

        /// <summary>
        /// Throws on a missing file or a failed read; result is set to null.
        /// </summary>
        public TWLEDModule Open(string fileName, out string[] result)
        {
            result = null;
            if (File.Exists(fileName) == false)
            {
                throw new FileNotFoundException(fileName);
            }

            using (StreamReader stream = new StreamReader(fileName))
            {
                return new XmlSerializer(typeof(TWLEDModule)).Deserialize(stream) as TWLEDModule;
            }
        }

        /// <summary>
        /// Writes the module, replacing an existing file; a failure is logged and gives false.
        /// </summary>
        public bool Save(TWLEDModule module, string fileName, string[] result)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }
            if (module == null)
            {
                throw new ArgumentNullException("LED module is null");
            }

            try
            {
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                namespaces.Add(string.Empty, string.Empty);
                using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true, IndentChars = "\t" }))
                {
                    new XmlSerializer(typeof(TWLEDModule)).Serialize(writer, module, namespaces);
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
        /// Deletes the file, also when it is read-only; false when it does not exist or cannot be
        /// deleted.
        /// </summary>
        public bool Delete(string fileName)
        {
            try
            {
                if (File.Exists(fileName) == false)
                {
                    return false;
                }

                File.SetAttributes(fileName, FileAttributes.Normal);
                File.Delete(fileName);
                return true;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
                return false;
            }
        }
        #endregion
    }
}
