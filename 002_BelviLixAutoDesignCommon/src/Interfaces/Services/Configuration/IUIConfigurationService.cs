namespace BelviLix.AutoDesign.Common.Interfaces.Services.Configuration
{
    /// <summary>
    /// UI part of the configuration.
    /// </summary>
    public interface IUIConfigurationService
    {
    }
}
