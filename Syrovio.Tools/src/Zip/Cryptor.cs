using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Syrovio.Tools.Zip
{
    public class Cryptor
    {
        public const string Password = "PASSWORD_PLACEHOLDER";

        private byte[] cryptoKey;
        private byte[] cryptoInitVector;

        public Cryptor(string password)
        {
            // The salt is the ASCII digits of the password length, for example "8" for an
            // eight-character password, so one password always yields the same key and IV. Decrypt
            // depends on this to read what Encrypt wrote.
            byte[] salt = Encoding.ASCII.GetBytes(password.Length.ToString());
            // Successive GetBytes calls continue one output stream. Taking the 32-byte key first
            // and the 16-byte IV second must keep that order, or the values change.
            PasswordDeriveBytes secretKey = new PasswordDeriveBytes(password, salt);

            // From the PasswordDeriveBytes get a key with the desired length: 
            cryptoKey = secretKey.GetBytes(32);

            // Let's do the same to receive an init Vector that we need
            // for decrypting the file again.
            cryptoInitVector = secretKey.GetBytes(16);
        }

        /// <summary>
        /// Encrypts the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">source must not be null</exception>
        public MemoryStream Encrypt(MemoryStream source)
        {
            MemoryStream mem = new MemoryStream();

            if (source == null)
            {
                throw new ArgumentNullException("source must not be null");
            }

            // Empty source becomes an empty Base64 string, which EncryptStringToBytes rejects.
            // Size example: 300 bytes become 400 Base64 chars, and PKCS7 padding of a whole block
            // makes 416 bytes.
            byte[] temp = EncryptStringToBytes(Convert.ToBase64String(source.ToArray()));

            mem.Write(temp, 0, temp.Length);                                                                 
            mem.Flush();                

            // Position is left at the end, so rewind before reading. ToArray ignores position.
            return mem;
        }

        /// <summary>
        /// Decrypts the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">source must not be null</exception>
        public MemoryStream Decrypt(MemoryStream source)
        {
            MemoryStream mem = new MemoryStream();

            if (source == null)
            {
                throw new ArgumentNullException("source must not be null");
            }             

            // Reverses Encrypt: decrypt to Base64 text, then decode to the original bytes.
            byte[] temp = Convert.FromBase64String(DecryptStringFromBytes(source.ToArray()));

            mem.Write(temp, 0, temp.Length);            

            return mem;
        }

        /// <summary>
        /// Encrypts the string to bytes.
        /// </summary>
        /// <param name="plainText">The plain text.</param>
        /// <returns></returns>
        public byte[] EncryptStringToBytes(string plainText)
        {
            // An empty string is rejected too, with the same exception type.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }           
            
            byte[] encrypted;

            using (Rijndael inst = Rijndael.Create())
            {
                inst.Key = cryptoKey;
                inst.IV = cryptoInitVector;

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

                        // Must follow the writer's disposal, which flushes the CryptoStream and
                        // writes the final padded block. ToArray still works after the
                        // MemoryStream is closed.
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
        /// <returns></returns>
        public string DecryptStringFromBytes(byte[] cipherText)
        {
            // An empty array is rejected as well.
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }           

            string decryptedText = null;

            using (Rijndael inst = Rijndael.Create())
            {
                inst.Key = cryptoKey;
                inst.IV = cryptoInitVector;

                ICryptoTransform decryptor = inst.CreateDecryptor(inst.Key, inst.IV);

                using (MemoryStream mStream = new MemoryStream(cipherText))
                {
                    using (CryptoStream ctStream = new CryptoStream(mStream, decryptor, CryptoStreamMode.Read))
                    {
                        // Default UTF-8 matches the StreamWriter used in EncryptStringToBytes.
                        using (StreamReader sReader = new StreamReader(ctStream))
                        {
                            decryptedText = sReader.ReadToEnd();
                        }
                    }
                }
            }           

            return decryptedText;
        }
    }
}
