namespace BelviLix.AutoDesign.Common.Interfaces.Services.Auth
{
    /// <summary>
    /// Sign-in against the product's online services.
    /// </summary>
    public interface IAuthenticationService
    {
    }
}
