/*
 * Signs text with an HMAC-SHA256 keyed by a string secret.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;

namespace BelviLix.AutoDesign.Common.Services.Cryptography
{
    public class SigningService : ISigningService
    {
        public SigningService(IHashCalculationService hashing)
        {
            Hashing = hashing;
        }

        private IHashCalculationService Hashing { get; }

        /// <summary>
        /// HMAC-SHA256 of the UTF-8 data with the UTF-8 secret, in Base64.
        /// </summary>
        public string Sign(string data, string secret)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            // An empty secret is refused like a null one, while empty data is allowed and still
            // signed.
            if (string.IsNullOrEmpty(secret)) throw new ArgumentNullException(nameof(secret));
            // The 32-byte MAC encodes to a 44-character Base64 string, and the same data and
            // secret always give the same signature.
            return Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(data)));
        }
    }
}
