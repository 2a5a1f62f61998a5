namespace BelviLix.AutoDesign.Common.Interfaces.Services.Configuration
{
    /// <summary>
    /// Configuration of the AutoDesign modules.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Can the modules read and write the user's Windows registry.
        /// </summary>
        bool HasRegistryAccess { get; }
    }
}
