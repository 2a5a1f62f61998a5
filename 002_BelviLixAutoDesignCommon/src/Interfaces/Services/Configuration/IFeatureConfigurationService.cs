namespace BelviLix.AutoDesign.Common.Interfaces.Services.Configuration
{
    /// <summary>
    /// Feature part of the configuration.
    /// </summary>
    public interface IFeatureConfigurationService
    {
    }
}
