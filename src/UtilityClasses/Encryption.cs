using System;
using System.Security.Cryptography;
using System.Text;

namespace FenneTra.UtilityClasses
{
    // Seals data the app hands to the server's web pages (AES-CBC with a random IV in front, as hex so it fits a URL).
    public class Encryption
    {
        static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("FenneTra.Session"));

        public string Encrypt(string plainText)
        {
            using var aes = Aes.Create();
            aes.Key = Key;
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
            return Convert.ToHexString(aes.IV) + Convert.ToHexString(cipher);
        }
    }
}
