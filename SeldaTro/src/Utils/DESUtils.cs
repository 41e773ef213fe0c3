/*
 * Encrypts text with DES and returns Base64, taking both key and IV from the first eight UTF-8
 * bytes of the key string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SeldaTro.Utils
{
    /// <summary>
    /// DES加密（CBC，PKCS7，密钥的前8字节兼作向量，结果为Base64）
    /// </summary>
    public static class DESUtils
    {
        /// <summary>
        /// 加密
        /// </summary>
        public static string EncryptDES(string text, string key)
        {
            byte[] keyBytes = new byte[8];
            // Keys shorter than eight bytes leave the rest of the array zero, so "abc" fills three
            // bytes; longer keys are cut at eight bytes.
            Array.Copy(Encoding.UTF8.GetBytes(key), keyBytes, Math.Min(8, Encoding.UTF8.GetByteCount(key)));
            // Null text encrypts as empty, which PKCS7 pads to one 8-byte block, 12 Base64
            // characters.
            byte[] data = Encoding.UTF8.GetBytes(text ?? "");
            using (var des = DES.Create())
            using (var encryptor = des.CreateEncryptor(keyBytes, keyBytes))
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
