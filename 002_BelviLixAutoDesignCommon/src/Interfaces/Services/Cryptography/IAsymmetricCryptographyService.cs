namespace BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography
{
    /// <summary>
    /// Public/private key encryption of text.
    /// </summary>
    public interface IAsymmetricCryptographyService
    {
        void Initialize(string publicKeyXml, string privateKeyXml);
        string Encrypt(string text);
    }
}
