/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, using UTF-8 for text and
 * Base64 for ciphertext. Both directions build their cipher through Create with identical
 * settings, so DecodeAES reverses exactly what EncodeAES produced.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SeldaTro.Utils
{
    /// <summary>
    /// AES加解密（AES-128-CBC，PKCS7，固定应用密钥，结果为Base64）
    /// </summary>
    public static class AESUtils
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("ValnetiaSeldaTro");

        /// <summary>
        /// 加密
        /// </summary>
        public static string EncodeAES(string text)
        {
            // A null input is encrypted as the empty string, so decoding it later gives "" rather
            // than null.
            byte[] data = Encoding.UTF8.GetBytes(text ?? "");
            using (var aes = Create())
            using (var encryptor = aes.CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 解密
        /// </summary>
        public static string DecodeAES(string text)
        {
            // Text that is not valid Base64 throws FormatException here. Bytes that do not decrypt
            // to valid padding throw CryptographicException in the final transform.
            byte[] data = Convert.FromBase64String(text);
            using (var aes = Create())
            using (var decryptor = aes.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Returns a new, configured Aes that the caller must dispose, so no cipher state is shared
        /// between calls.
        /// </summary>
        private static Aes Create()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Key;
            aes.IV = Key;
            return aes;
        }
    }
}
