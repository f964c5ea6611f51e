using System;
using System.Security.Cryptography;
using System.Text;

namespace Enigma.Cryptography
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) of a text for the server; the key is the SHA-256 of the shared
    /// passphrase. The result is Base64 of a random 16-byte IV followed by the cipher text.
    /// </summary>
    public class EncryptionAES256
    {
        private const string Passphrase = "quatetro-credentials-v1";

        public string Encrypt(string plainText)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(Passphrase));
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV, PaddingMode.PKCS7);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }
    }
}
