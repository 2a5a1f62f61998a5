using System;
using System.Security.Cryptography;
using System.Text;

namespace RenriRix.Config
{
    /// <summary>
    /// The public key for encrypting report data, and hashing of identifiers.
    /// </summary>
    public class CryptographyConfigManager
    {
        public string PublicEncryptionKey => ConfigManager.Config?.Settings?.PublicEncryptionKey;

        public string PublicEncryptionKeyHash => string.IsNullOrEmpty(PublicEncryptionKey) ? null : CreateHash(PublicEncryptionKey);

        /// <summary>
        /// SHA-256 of the text as upper-case hex; null stays null.
        /// </summary>
        public string CreateHash(string text) =>
            text == null ? null : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
