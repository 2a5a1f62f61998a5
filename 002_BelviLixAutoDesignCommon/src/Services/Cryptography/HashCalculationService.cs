/*
 * Computes SHA-256 hashes of text for other services.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;

namespace BelviLix.AutoDesign.Common.Services.Cryptography
{
    public class HashCalculationService : IHashCalculationService
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text, as lower-case hex.
        /// </summary>
        public string CalculateSHA256Hash(string text)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            // ToHexString yields upper-case hex, which is lowered here. The 32-byte digest becomes
            // 64 characters, and an empty string still hashes.
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
