namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Values kept in the user's Windows registry.
    /// </summary>
    public interface IRegistryService
    {
        string UserId { get; }
    }
}
