namespace BelviLix.AutoDesign.Common.Interfaces.Services.Configuration
{
    /// <summary>
    /// Online part of the configuration.
    /// </summary>
    public interface IOnlineConfigurationService
    {
    }
}
