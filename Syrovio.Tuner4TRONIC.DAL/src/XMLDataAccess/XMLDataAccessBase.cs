using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Syrovio.Tools.Zip;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Base of the XML data access classes: checks the file extension and reads and writes one
    /// object as plain XML, as encrypted XML, or as an XML entry of a zip package.
    /// </summary>
    /// <typeparam name="T">Root type of the file</typeparam>
    public abstract class XMLDataAccessBase<T> where T : class
    {
        /// <summary>
        /// Extension of the entries that a package holds encrypted.
        /// </summary>
        private const string EncryptExtension = ".encr";

        #region Properties

        public abstract FileFormats FileFormat { get; }

        /// <summary>
        /// Extension that files of this format carry.
        /// </summary>
        protected virtual string FileExtension
        {
            get
            {
                return ".xml";
            }
        }
        #endregion

        #region Methods: Serialization

        public abstract T Open(string fileName, ref String[] extractedFiles);

        public abstract T Open(string fileName, bool isFileEncrypted, ref String[] extractedFiles);

        public abstract bool Save(T serializedObject, string fileName, params string[] filesToBeZipped);

        public abstract bool Save(T serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped);

        /// <summary>
        /// True when the extension of the file contains the extension of this format, ignoring
        /// case, so "a.osrtultmp" passes for ".osrtul".
        /// </summary>
        public virtual bool ValidFileFormat(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            return Path.GetExtension(fileName).ToUpperInvariant().Contains(FileExtension.ToUpperInvariant());
        }

        protected object DeSerializePlainFile(string fileName)
        {
            using (StreamReader stream = new StreamReader(fileName))
            {
                return new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        protected object DeSerializeEncryptedFile(string fileName)
        {
            using (MemoryStream plain = new Cryptor(Cryptor.Password).Decrypt(new MemoryStream(File.ReadAllBytes(fileName))))
            {
                plain.Position = 0;
                return new XmlSerializer(typeof(T)).Deserialize(plain);
            }
        }

        /// <summary>
        /// Writes the object as XML; with a prefix only that namespace is declared on the root.
        /// </summary>
        protected void SerializePlainFile(T serializedObject, string fileName, string encoding, string prefix, string nameSpace)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, IndentChars = "\t", Encoding = Encoding.GetEncoding(encoding) };
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                Serialize(serializedObject, writer, prefix, nameSpace);
            }
        }

        protected void SerializeEncryptedFile(T serializedObject, string fileName)
        {
            using (MemoryStream plain = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(plain, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    Serialize(serializedObject, writer, null, null);
                }

                File.WriteAllBytes(fileName, new Cryptor(Cryptor.Password).Encrypt(plain).ToArray());
            }
        }

        /// <summary>
        /// Writes a zip package: the object as the encrypted entry entryName and the files of
        /// moreEntries encrypted, the files to be zipped as they are. An existing file is replaced.
        /// </summary>
        protected void SerializePackage(T serializedObject, string fileName, string entryName, string[] filesToBeZipped, params string[] moreEntries)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                List<string> entries = new List<string>();
                string entryFile = Path.Combine(folder, entryName);
                SerializePlainFile(serializedObject, entryFile, "UTF-8", "xsi", "http://www.w3.org/2001/XMLSchema-instance");
                entries.Add(entryFile);
                entries.AddRange(moreEntries);

                // Files to be zipped that do not exist (e.g. no luminaire image) are left out.
                List<string> plainFiles = new List<string>();
                if (filesToBeZipped != null)
                {
                    foreach (string file in filesToBeZipped)
                    {
                        if (!string.IsNullOrEmpty(file) && File.Exists(file))
                        {
                            plainFiles.Add(file);
                        }
                    }
                }

                string packageFile = Path.Combine(folder, Path.GetFileName(fileName));
                new Zipper(packageFile, Cryptor.Password).Zip(plainFiles.ToArray(), entries.ToArray());
                File.Copy(packageFile, fileName, true);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Extracts every entry of a zip package into a new temp folder of its own,
        /// decrypting the encrypted ones, and returns the extracted paths.
        /// </summary>
        protected string[] ExtractPackage(string fileName)
        {
            string folder = Path.Combine(Path.GetTempPath(), "T4T", Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            List<string> extractedFiles = new List<string>();
            Zipper zipper = new Zipper(fileName, Cryptor.Password);
            using (Package package = Package.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                foreach (PackagePart part in package.GetParts())
                {
                    string path = Path.Combine(folder, Path.GetFileName(part.Uri.OriginalString));
                    using (Stream input = part.GetStream())
                    using (MemoryStream content = new MemoryStream())
                    {
                        input.CopyTo(content);
                        byte[] bytes = content.ToArray();
                        if (path.EndsWith(EncryptExtension))
                        {
                            path = path.Substring(0, path.Length - EncryptExtension.Length);
                            bytes = zipper.Decompress(new Cryptor(Cryptor.Password).Decrypt(content).ToArray());
                        }

                        File.WriteAllBytes(path, bytes);
                    }

                    extractedFiles.Add(path);
                }
            }

            return extractedFiles.ToArray();
        }

        private static void Serialize(T serializedObject, XmlWriter writer, string prefix, string nameSpace)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            if (prefix == null)
            {
                serializer.Serialize(writer, serializedObject);
                return;
            }

            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(prefix, nameSpace);
            serializer.Serialize(writer, serializedObject, namespaces);
        }
        #endregion
    }
}
