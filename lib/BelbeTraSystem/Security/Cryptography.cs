using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelbeTraSystem.Security
{
    /// <summary>
    /// Protection of stored secrets: AES-256 under a key derived from the key text, a random IV
    /// stored before the cipher text, Base64 text out (URL-safe when urlSafe is set).
    /// </summary>
    public static class Cryptography
    {
        private static Aes NewAes(string key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
            return aes;
        }

        /// <summary>
        /// The one-way hash of a password: SHA-256 of its UTF-8 bytes, as hexadecimal text.
        /// </summary>
        public static string Hash(string source)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(source ?? string.Empty))).Replace("-", string.Empty);
            }
        }

        public static string VCtomEncrypt(string source, string key, bool urlSafe)
        {
            if (source == null)
            {
                return null;
            }
            using (Aes aes = NewAes(key))
            using (MemoryStream output = new MemoryStream())
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(source);
                    crypto.Write(plain, 0, plain.Length);
                }
                string text = Convert.ToBase64String(output.ToArray());
                return urlSafe ? text.Replace('+', '-').Replace('/', '_') : text;
            }
        }

        public static string VCtomDecrypt(string encrypted, string key, bool urlSafe)
        {
            if (encrypted == null)
            {
                return null;
            }
            byte[] data = Convert.FromBase64String(urlSafe ? encrypted.Replace('-', '+').Replace('_', '/') : encrypted);
            using (Aes aes = NewAes(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
