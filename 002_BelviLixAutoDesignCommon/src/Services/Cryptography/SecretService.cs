using System;
using System.Collections.Concurrent;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;
using BelviLix.AutoDesign.Common.Models.Auth;

namespace BelviLix.AutoDesign.Common.Services.Cryptography
{
    /// <summary>
    /// Client secrets in memory, by application id and key; a later secret of the same pair replaces
    /// the earlier one.
    /// </summary>
    public class SecretService : ISecretService
    {
        private readonly ConcurrentDictionary<(string, string), ClientSecret> secrets = new ConcurrentDictionary<(string, string), ClientSecret>();

        public void AddSecret(ClientSecret secret)
        {
            if (secret == null) throw new ArgumentNullException(nameof(secret));
            secrets[(secret.AppId, secret.AppKey)] = secret;
        }

        public ClientSecret GetSecret(string appId, string appKey)
        {
            return secrets.TryGetValue((appId, appKey), out var secret) ? secret : null;
        }
    }
}
