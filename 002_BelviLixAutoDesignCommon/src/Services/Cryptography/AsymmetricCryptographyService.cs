using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;

namespace BelviLix.AutoDesign.Common.Services.Cryptography
{
    /// <summary>
    /// RSA (OAEP SHA-1) encryption with keys given as XML. The text is encrypted in blocks that fit the
    /// key, joined and Base64-encoded. Without a key the text is left as it is.
    /// </summary>
    public class AsymmetricCryptographyService : IAsymmetricCryptographyService
    {
        private RSA rsa;

        public void Initialize(string publicKeyXml, string privateKeyXml)
        {
            rsa?.Dispose();
            rsa = null;

            string keyXml = privateKeyXml ?? publicKeyXml;
            if (string.IsNullOrEmpty(keyXml))
                return;

            rsa = RSA.Create();
            rsa.FromXmlString(keyXml);
        }

        public string Encrypt(string text)
        {
            if (rsa == null || text == null)
                return text;

            byte[] data = Encoding.UTF8.GetBytes(text);
            int blockSize = rsa.KeySize / 8 - 42;
            using (var output = new MemoryStream())
            {
                for (int offset = 0; offset < data.Length; offset += blockSize)
                {
                    byte[] block = rsa.Encrypt(data.AsSpan(offset, Math.Min(blockSize, data.Length - offset)).ToArray(), RSAEncryptionPadding.OaepSHA1);
                    output.Write(block, 0, block.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }
    }
}
