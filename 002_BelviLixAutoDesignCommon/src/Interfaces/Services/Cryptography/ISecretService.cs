using BelviLix.AutoDesign.Common.Models.Auth;

namespace BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography
{
    /// <summary>
    /// Keeps the client secrets of the applications, by application id and key.
    /// </summary>
    public interface ISecretService
    {
        void AddSecret(ClientSecret secret);
        ClientSecret GetSecret(string appId, string appKey);
    }
}
