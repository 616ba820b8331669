/*
 * Encrypts text to Base64 and back with Rijndael in CBC mode. Both directions hash the password
 * with SHA-256 and then stretch the hash through PBKDF2 for 1000 iterations, using a salt taken
 * from BrilelinGlobals.g_Pepper. The key and then the IV are drawn from that same derived stream.
 * Because the password and salt fully determine the key and IV, the same text and password always
 * give the same output, and decryption needs both the same password and the same g_Pepper value.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using RijndaelManaged = Mono.Security.Cryptography.RijndaelManaged;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinEncrypt
    {
        public static string EncryptText(string input, string password)
        {
            // Get the bytes of the string
            byte[] bytesToBeEncrypted = Encoding.UTF8.GetBytes(input);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);

            // Hash the password with SHA256
            passwordBytes = SHA256.Create().ComputeHash(passwordBytes);

            // The 32-byte hash is the input to PBKDF2, not the key itself.
            byte[] bytesEncrypted = AES_Encrypt(bytesToBeEncrypted, passwordBytes);

            string result = Convert.ToBase64String(bytesEncrypted);

            return result;
        }


        /// <summary>
        /// Reverses EncryptText, so the input must be Base64 produced by it;
        /// Convert.FromBase64String throws on malformed text.
        /// </summary>
        public static string DecryptText(string input, string password)
        {
            // Get the bytes of the string
            byte[] bytesToBeDecrypted = Convert.FromBase64String(input);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);

            // Hash the password with SHA256
            passwordBytes = SHA256.Create().ComputeHash(passwordBytes);

            byte[] bytesDecrypted = AES_Decrypt(bytesToBeDecrypted, passwordBytes);

            string result = Encoding.UTF8.GetString(bytesDecrypted);

            return result;
        }

        public static byte[] AES_Encrypt(byte[] bytesToBeEncrypted, byte[] passwordBytes)
        {
            byte[] encryptedBytes = null;

            // The salt bytes must be at least 8 bytes.
            byte[] saltBytes = Encoding.UTF8.GetBytes(BrilelinGlobals.g_Pepper);

            using (MemoryStream ms = new MemoryStream())
            {
                using (RijndaelManaged AES = new RijndaelManaged())
                {
                    AES.KeySize = 256;
                    // A 256-bit block is a Rijndael setting, while standard AES fixes the block at
                    // 128 bits. The output can therefore only be read by a Rijndael implementation
                    // configured the same way.
                    AES.BlockSize = 256;

                    var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
                    AES.Key = key.GetBytes(AES.KeySize / 8);
                    // The IV is the next 32 bytes of the same PBKDF2 stream after the key, so it
                    // is derived rather than random.
                    AES.IV = key.GetBytes(AES.BlockSize / 8);

                    AES.Mode = CipherMode.CBC;

                    using (var cs = new CryptoStream(ms, AES.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                        // Closing flushes the final padded block into ms before ToArray reads the
                        // result.
                        cs.Close();
                    }
                    encryptedBytes = ms.ToArray();
                }
            }

            return encryptedBytes;
        }

        public static byte[] AES_Decrypt(byte[] bytesToBeDecrypted, byte[] passwordBytes)
        {
            byte[] decryptedBytes = null;

            // The salt bytes must be at least 8 bytes.
            byte[] saltBytes = Encoding.UTF8.GetBytes(BrilelinGlobals.g_Pepper);

            using (MemoryStream ms = new MemoryStream())
            {
                using (RijndaelManaged AES = new RijndaelManaged())
                {
                    AES.KeySize = 256;
                    AES.BlockSize = 256;

                    var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);

                    AES.Key = key.GetBytes(AES.KeySize / 8);
                    AES.IV = key.GetBytes(AES.BlockSize / 8);
                    AES.Mode = CipherMode.CBC;

                    // Decryption also writes through the stream: ciphertext goes in and the
                    // plaintext collects in ms.
                    using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                        cs.Close();
                    }
                    decryptedBytes = ms.ToArray();
                }
            }

            return decryptedBytes;
        }
    }
}
