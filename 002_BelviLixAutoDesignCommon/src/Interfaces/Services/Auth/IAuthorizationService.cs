namespace BelviLix.AutoDesign.Common.Interfaces.Services.Auth
{
    /// <summary>
    /// Authorization against the product's online services.
    /// </summary>
    public interface IAuthorizationService
    {
    }
}
