/*
 * Builds and extracts an Open Packaging Conventions archive at the path given to the constructor.
 * Zip adds each plain file as a part named after its file name; each file listed for encryption is
 * instead GZip-compressed, Base64-encoded and Rijndael-encrypted with a key and IV derived from
 * the password, and stored under that name plus .encr. Unzip walks every part, and ExtractPart
 * reverses the steps for names ending in .encr, restoring the name without it. Each added file
 * reopens and closes the package, so parts accumulate across calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Text;

namespace Syrovio.Tools.Zip
{
    public class Zipper
    {
        /// <summary>
        /// Appended to part names on add; on extract its presence selects decryption and it is
        /// removed from the output file name.
        /// </summary>
        private const string EncryptExtension = ".encr";
        private string fileName;
        private List<string> filesToZip = new List<string>();
        private byte[] cryptoKey;
        private byte[] cryptoInitVector;
        private Cryptor cryptor;

        public Zipper(string fileName, string password)
        {
            this.fileName = fileName;
            if(string.IsNullOrEmpty(password))
            {
                throw new ArgumentNullException("Password must not be empty");
            }
            cryptor = new Cryptor(password);

            // The salt is the ASCII digits of the password length, e.g. an 8-character password
            // gives the single byte for "8". The 32-byte key and the 16-byte IV are then read in
            // that order from the same derivation, so swapping or adding GetBytes calls would
            // yield different values and make existing archives unreadable.
            byte[] salt = Encoding.ASCII.GetBytes(password.Length.ToString());
            PasswordDeriveBytes secretKey = new PasswordDeriveBytes(password, salt);

            // From the PasswordDeriveBytes get a key with the desired length: 
            cryptoKey = secretKey.GetBytes(32);

            // Let's do the same to receive an init Vector that we need
            // for decrypting the file again.
            cryptoInitVector = secretKey.GetBytes(16);
        }

        /// <summary>
        /// Plain files are added before encrypted ones, and both arrays must be non-null. Parts are
        /// named by file name alone, so two paths sharing a file name replace each other, while the
        /// same file in both arrays yields two parts, one with the .encr suffix.
        /// </summary>
        public void Zip(string[] files, string[] encryptFiles)
        {            
            foreach(string file in files)
            {
                AddToZipFile(file, false);
            }

            foreach (string file in encryptFiles)
            {
                AddToZipFile(file, true);
            }
        }

        public void Unzip(string destinationDir)
        {
            // The trailing separator matters when ExtractPart combines URIs: with base C:\out a
            // part a.txt would resolve to C:\a.txt, with C:\out\ it resolves to C:\out\a.txt.
            if(!destinationDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                destinationDir += Path.DirectorySeparatorChar;
            }

            // FileMode.Open throws if the archive does not exist.
            using (Package packageToUnzip = Package.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                foreach (PackagePart partToUnzip in packageToUnzip.GetParts())
                {
                    ExtractPart(partToUnzip, destinationDir);
                }
            }
        }

        public byte[] Compress(byte[] data)
        {
            using (var compressedStream = new MemoryStream())
            {
                // leaveOpen is true so compressedStream stays usable; Close flushes the final GZip
                // block before ToArray reads the result.
                using (var zipStream = new GZipStream(compressedStream, CompressionMode.Compress, true))
                {
                    zipStream.Write(data, 0, data.Length);
                    zipStream.Close();
                }
                return compressedStream.ToArray();
            }
        }

        /// <summary>
        /// Any failure, such as input that is not GZip data, is rethrown as a plain Exception
        /// carrying the original as InnerException.
        /// </summary>
        public byte[] Decompress(byte[] data)
        {
            try
            {
                using (var compressedStream = new MemoryStream(data))
                using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                using (var resultStream = new MemoryStream())
                {
                    zipStream.CopyTo(resultStream);
                    return resultStream.ToArray();
                }                
            }
            catch (Exception ex)
            {
                throw new Exception("Error decompressing byte array", ex);
            }
        }

        /// <summary>
        /// Encrypts the string to bytes.
        /// </summary>
        /// <param name="plainText">The plain text.</param>
        /// <param name="key">The key.</param>
        /// <param name="initVector">The initialization vector.</param>
        /// <returns></returns>
        public byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] initVector)
        {
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }
            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (initVector == null || initVector.Length == 0)
            {
                throw new ArgumentNullException("initialization vector");
            }

            byte[] encrypted;

            using (Rijndael inst = Rijndael.Create())
            {
                inst.Key = key;
                inst.IV = initVector;

                ICryptoTransform encryptor = inst.CreateEncryptor(inst.Key, inst.IV);

                using (MemoryStream mStream = new MemoryStream())
                {
                    using (CryptoStream ctStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write))
                    {
                        // Zuweisen des Streamwriter und schreiben im verschlüsselten Datenstrom.
                        using (StreamWriter sWriter = new StreamWriter(ctStream))
                        {
                            sWriter.Write(plainText);
                        }

                        // Runs after the StreamWriter's disposal closed the CryptoStream, which
                        // writes the final padded block; MemoryStream.ToArray still works on the
                        // closed stream.
                        encrypted = mStream.ToArray();
                    }
                }
            }

            return encrypted;
        }

        /// <summary>
        /// Decrypt string from the specified byte[].
        /// </summary>
        /// <param name="cipherText">The cipher text.</param>
        /// <param name="key">The key.</param>
        /// <param name="initVector">The initialization vector.</param>
        /// <returns></returns>
        public string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] initVector)
        {
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }
            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException("key");
            }
            if (initVector == null || initVector.Length == 0)
            {
                throw new ArgumentNullException("initVector");
            }

            string decryptedText = null;

            using (Rijndael inst = Rijndael.Create())
            {
                inst.Key = key;
                inst.IV = initVector;

                ICryptoTransform decryptor = inst.CreateDecryptor(inst.Key, inst.IV);

                using (MemoryStream mStream = new MemoryStream(cipherText))
                {
                    using (CryptoStream ctStream = new CryptoStream(mStream, decryptor, CryptoStreamMode.Read))
                    {
                        // Decodes the decrypted bytes as UTF-8, matching the StreamWriter default
                        // used when encrypting.
                        using (StreamReader sReader = new StreamReader(ctStream))
                        {
                            decryptedText = sReader.ReadToEnd();
                        }
                    }
                }
            } 

            return decryptedText;
        }

        /// <summary>
        /// Maps a part URI onto the destination: part /docs/a.txt becomes docs/a.txt and, combined
        /// with C:\out\, gives C:\out\docs\a.txt. If that full path does not start with the
        /// destination folder plus a separator (compared case-insensitively), InvalidDataException
        /// is thrown before any directory or file is created.
        /// </summary>
        private void ExtractPart(PackagePart packagePart, string targetDirectory)
        {
            string current = Directory.GetCurrentDirectory();
            Uri partUri = new Uri(packagePart.Uri.ToString().TrimStart('/'), UriKind.Relative);            
            Uri targetUri = new Uri(new Uri(Path.GetFullPath(targetDirectory), UriKind.Absolute), partUri);
            string path = targetUri.LocalPath;
            string fullBase = Path.GetFullPath(targetDirectory);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            if (!Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Archive entry is outside of the destination directory: " + packagePart.Uri);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            // Replace removes every occurrence of the suffix, not only the trailing one.
            if(path.EndsWith(EncryptExtension))
            {
                path = path.Replace(EncryptExtension, string.Empty);
            }

            // FileMode.Create overwrites an existing file of the same name.
            using (FileStream outStream = new FileStream(path, FileMode.Create))
            {
                Stream inputStream = packagePart.GetStream();

                // Tested on targetUri rather than path, because path has already lost the suffix.
                if(targetUri.LocalPath.EndsWith(EncryptExtension))
                {
                    byte[] temp = ReadEncryptedAndCompressedStream(inputStream);
                    outStream.Write(temp, 0, temp.Length);
                }
                else
                {
                    CopyStream(inputStream, outStream);
                }                
            }
        }

        private void AddToZipFile(string filenameToAdd, bool encryptAndCompress)
        {            
            string filenameInZip = filenameToAdd;
            if (encryptAndCompress)
            {
                filenameInZip += EncryptExtension;
            }

            using (Package zip = Package.Open(fileName, FileMode.OpenOrCreate))
            {
                // CreatePartUri turns .\name into /name; an existing part with that URI is deleted
                // first, so repeated Zip calls replace its content instead of failing in
                // CreatePart.
                string partUriInZip = @".\" + Path.GetFileName(filenameToAdd);
                if (encryptAndCompress)
                {
                    partUriInZip += EncryptExtension;
                }
                Uri partURIinZip = PackUriHelper.CreatePartUri(new Uri(partUriInZip, UriKind.Relative));                
                if (zip.PartExists(partURIinZip))
                    zip.DeletePart(partURIinZip);
                // Empty content type; CompressionOption.Normal deflates the part inside the
                // package on top of any GZip step.
                PackagePart partZIPcontent = zip.CreatePart(partURIinZip, string.Empty, CompressionOption.Normal);
                using (FileStream fileToAdd = new FileStream(filenameToAdd, FileMode.Open, FileAccess.Read))
                using (Stream zipStream = partZIPcontent.GetStream())
                {
                    if (encryptAndCompress)
                    {
                        byte[] temp = WriteEncryptedAndCompressedStream(fileToAdd);
                        zipStream.Write(temp, 0, temp.Length);               
                    }
                    else
                    {
                        CopyStream(fileToAdd, zipStream);
                    }                    
                }
            }
        }

        /// <summary>
        /// Inverse of WriteEncryptedAndCompressedStream, with the steps reversed: the whole part is
        /// buffered in memory, decrypted to Base64 text, decoded, then decompressed. Key and IV
        /// must match those used when writing, which means the same password.
        /// </summary>
        private byte[] ReadEncryptedAndCompressedStream(Stream stream)
        {
            try
            {
                MemoryStream memStream = new MemoryStream();
                CopyStream(stream, memStream);
                RijndaelManaged aes = new RijndaelManaged();

                memStream.Seek(0, SeekOrigin.Begin);
                string decrypted = DecryptStringFromBytes(memStream.ToArray(), cryptoKey, cryptoInitVector);                

                return Decompress(Convert.FromBase64String(decrypted));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The order is compress, Base64-encode, encrypt; the Base64 step lets the string-based
        /// encryption carry binary GZip output. An empty file still yields a non-empty GZip header,
        /// so the empty-text check in EncryptStringToBytes is not reached.
        /// </summary>
        private byte[] WriteEncryptedAndCompressedStream(Stream stream)
        {
            try
            {
                MemoryStream memStream = new MemoryStream();
                CopyStream(stream, memStream);
                RijndaelManaged aes = new RijndaelManaged();

                memStream.Seek(0, SeekOrigin.Begin);
                byte[] compressed = Compress(memStream.ToArray());              

                return EncryptStringToBytes(Convert.ToBase64String(compressed), cryptoKey, cryptoInitVector);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies in 4096-byte chunks from the current positions until Read returns 0; neither
        /// stream is rewound or flushed.
        /// </summary>
        private void CopyStream(Stream source, Stream target)
        {
            const int bufSize = 0x1000;
            byte[] buf = new byte[bufSize];
            int bytesRead = 0;
            while ((bytesRead = source.Read(buf, 0, bufSize)) > 0)
                target.Write(buf, 0, bytesRead);
        }
    }
}
