/*
 * Encrypts and decrypts strings with AES, using the SHA-256 hash of a key string as the key.
 * Encode puts a new IV in front of the ciphertext and returns the whole as Base64. Decode splits
 * the IV back off by the block size and decrypts the rest. Both sides must use the same key
 * string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 文字列の暗号化です。AES の鍵はキー文字列の SHA-256、IV は毎回新しく作って暗号文の前に置き、全体を Base64 にします。
    /// </summary>
    public class CryptoP1
    {
        /// <summary>
        /// AES の鍵です。
        /// </summary>
        private byte[] m_Key;

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="inKey">キー文字列</param>
        public CryptoP1(string inKey)
        {
            using (var sha = SHA256.Create())
            {
                // SHA-256 always yields 32 bytes, so any key string gives a 256-bit AES key.
                m_Key = sha.ComputeHash(Encoding.UTF8.GetBytes(inKey));
            }
        }

        /// <summary>
        /// 暗号化します。空文字列は空文字列のままです。
        /// </summary>
        public string Encode(string inValue)
        {
            if (inValue.Length == 0) return string.Empty;

            using (var aes = Aes.Create())
            {
                aes.Key = m_Key;
                // A new IV on each call makes equal plaintexts encrypt differently, so the IV has
                // to travel with the data.
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(inValue);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    var result = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(result, 0);
                    cipher.CopyTo(result, aes.IV.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        /// <summary>
        /// 復号します。空文字列は空文字列のままです。
        /// </summary>
        public string Decode(string inValue)
        {
            if (inValue.Length == 0) return string.Empty;

            var data = Convert.FromBase64String(inValue);
            using (var aes = Aes.Create())
            {
                // The IV length is the block size in bytes, 16 for AES, which matches the prefix
                // Encode wrote.
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.Key = m_Key;
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    // Decryption starts right after the IV; with a wrong key or altered data,
                    // padding removal usually throws.
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }
    }
}
