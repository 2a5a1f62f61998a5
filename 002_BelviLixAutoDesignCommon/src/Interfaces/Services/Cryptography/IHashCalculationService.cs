/*
 * Contract for computing the SHA-256 hash of a text, returned as a string.
 */
namespace BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography
{
    /// <summary>
    /// Hash calculations.
    /// </summary>
    public interface IHashCalculationService
    {
        string CalculateSHA256Hash(string text);
    }
}
