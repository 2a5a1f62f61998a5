using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenriRix.Handlers.Cryptography
{
    /// <summary>
    /// Encrypts text for the holder of the private key: the text with a new AES key, that key with the RSA public
    /// key (XML). The result is Base64 of [key length][encrypted key][IV][cipher text].
    /// </summary>
    public class AsymmetricCryptographyHandler
    {
        private readonly string publicKeyXml;

        public AsymmetricCryptographyHandler(string publicKeyXml)
        {
            this.publicKeyXml = publicKeyXml;
        }

        public string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(publicKeyXml))
                throw new InvalidOperationException("No public encryption key is configured.");

            using var rsa = RSA.Create();
            rsa.FromXmlString(publicKeyXml);
            using var aes = Aes.Create();
            aes.GenerateKey();
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            byte[] key = rsa.Encrypt(aes.Key, RSAEncryptionPadding.OaepSHA256);

            using var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms, Encoding.UTF8, true))
            {
                w.Write(key.Length);
                w.Write(key);
                w.Write(aes.IV);
                w.Write(cipher);
            }
            return Convert.ToBase64String(ms.ToArray());
        }
    }
}
