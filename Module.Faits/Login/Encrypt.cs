/*
 * Wraps DES encryption of text strings into Base64. GetKey turns any key string into the 8-byte
 * key, and the same bytes also serve as the IV. Equal inputs with the same key therefore always
 * give the same ciphertext.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Module.Faits.Login
{
    /// <summary>
    /// DES加密解密, 密钥取前8个字节(不足8个补0), 向量同密钥
    /// </summary>
    public static class Encrypt
    {
        private static byte[] GetKey(string key)
        {
            // UTF-8 bytes past the eighth are dropped. For example, "abc" gives its 3 bytes
            // followed by 5 zero bytes, and a multi-byte character can be cut part-way.
            byte[] bytes = new byte[8];
            byte[] src = Encoding.UTF8.GetBytes(key);
            Array.Copy(src, bytes, Math.Min(src.Length, 8));
            return bytes;
        }

        /// <summary>
        /// 加密, 返回Base64字符串
        /// </summary>
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            byte[] key = GetKey(encryptKey);
            byte[] input = Encoding.UTF8.GetBytes(encryptString);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (ICryptoTransform transform = des.CreateEncryptor(key, key))
            {
                // The provider's default padding fills out the last 8-byte block, so 5 input bytes
                // become 8 bytes, which is 12 Base64 characters.
                return Convert.ToBase64String(transform.TransformFinalBlock(input, 0, input.Length));
            }
        }

        /// <summary>
        /// 解密, 失败(空串或非密文)时返回原字符串
        /// </summary>
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {
                byte[] key = GetKey(decryptKey);
                // Input that is not Base64 throws here, and input that does not decrypt throws
                // inside TransformFinalBlock; both cases end in the catch below.
                byte[] input = Convert.FromBase64String(decryptString);
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (ICryptoTransform transform = des.CreateDecryptor(key, key))
                {
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(input, 0, input.Length));
                }
            }
            catch
            {
                return decryptString;
            }
        }
    }
}
