using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.Common.Factories.Internal
{
    /// <summary>
    /// Hands the Windsor container the same configuration instance that DIContainer holds.
    /// </summary>
    internal static class FeedbackConfigurationServiceFactory
    {
        internal static IFeedbackConfigurationService Create()
        {
            return DIContainer.Instance.Resolve<IFeedbackConfigurationService>();
        }
    }

    /// <summary>
    /// Hands the Windsor container the same configuration instance that DIContainer holds.
    /// </summary>
    internal static class TelemetryConfigurationServiceFactory
    {
        internal static ITelemetryConfigurationService Create()
        {
            return DIContainer.Instance.Resolve<ITelemetryConfigurationService>();
        }
    }
}
