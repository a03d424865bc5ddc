/*
 * Encrypts and decrypts strings with Triple DES, using a key made from a password. The constructor
 * hashes the password with SHA-1 and resizes the digest to the key length. It derives the IV the
 * same way from a constant, so every instance shares one IV, and the same password and plaintext
 * always give the same ciphertext. Encryption turns UTF-16 text into bytes, writes them through an
 * encrypting CryptoStream into memory and returns Base64; decryption undoes these steps in
 * reverse. The static overloads build a new instance on every call.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace QuariLix.Licence
{
    public class Cipher
    {
        /// <summary>
        /// Array.Resize keeps the first length bytes of the 20-byte SHA-1 digest, or appends zero
        /// bytes when more are asked for: length 24 gives the digest plus four zero bytes, and
        /// length 8 gives its first eight bytes.
        /// </summary>
        private byte[] truncateHash(
            string password,
            int length)
        {
            SHA1CryptoServiceProvider sha1 =
                new SHA1CryptoServiceProvider();

            // hash the Unicode password string
            byte[] bytes =
                Encoding.Unicode.GetBytes(password);
            byte[] hash =
                sha1.ComputeHash(bytes);

            // return the truncated hash
            Array.Resize(ref hash, length);
            return hash;
        }

        private TripleDESCryptoServiceProvider tripleDes =
            new TripleDESCryptoServiceProvider();

        public Cipher(string password)
        {
            // hash the password to the appropriate key length
            tripleDes.Key = truncateHash(password,
                tripleDes.KeySize / 8);

            // derive the initialization vector from an empty string
            tripleDes.IV = truncateHash("",
                tripleDes.BlockSize / 8);
        }

        // encrypt plaintext, return ciphertext
        public string EncryptString(string plainText)
        {
            // use Unicode to support international characters
            byte[] plainBytes =
                Encoding.Unicode.GetBytes(plainText);

            MemoryStream memStream =
                new MemoryStream();
            CryptoStream crStream =
                new CryptoStream(memStream,
                tripleDes.CreateEncryptor(),
                CryptoStreamMode.Write);

            crStream.Write(plainBytes, 0, plainBytes.Length);
            // FlushFinalBlock pads and writes the last block, and without it memStream would lack
            // the final bytes. For example, five characters give 10 bytes, which are padded to 16
            // and returned as 24 Base64 characters.
            crStream.FlushFinalBlock();

            // return the ciphertext to the caller
            return Convert.ToBase64String(
                memStream.ToArray());
        }

        // decrypt ciphertext, return plaintext
        public string DecryptString(string encryptedText)
        {
            byte[] cipherBytes =
                Convert.FromBase64String(encryptedText);

            MemoryStream memStream =
                new MemoryStream();
            CryptoStream crStream =
                new CryptoStream(memStream,
                tripleDes.CreateDecryptor(),
                CryptoStreamMode.Write);

            crStream.Write(cipherBytes, 0, cipherBytes.Length);
            // On decryption FlushFinalBlock checks and strips the padding, so a wrong password or
            // altered text normally throws here rather than returning garbage.
            crStream.FlushFinalBlock();

            // be sure to use Unicode here
            return Encoding.Unicode.GetString(
                memStream.ToArray());
        }

        // static version of the encrypt method
        public static string EncryptString(
            string password,
            string plainText)
        {
            // create a caller instance
            Cipher cs = new Cipher(password);

            // call the instance version
            return cs.EncryptString(plainText);
        }

        // static version of the decrypt method
        public static string DecryptString(
            string password,
            string encryptedText)
        {
            // create a caller instance
            Cipher cs = new Cipher(password);

            // call the instance version
            return cs.DecryptString(encryptedText);
        }
    }
}
