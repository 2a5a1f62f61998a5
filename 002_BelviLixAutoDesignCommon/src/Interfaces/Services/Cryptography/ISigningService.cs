namespace BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography
{
    /// <summary>
    /// Signs data with a shared secret.
    /// </summary>
    public interface ISigningService
    {
        string Sign(string data, string secret);
    }
}
