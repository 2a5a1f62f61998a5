namespace BelviLix.AutoDesign.Common.Interfaces.Services.Configuration
{
    /// <summary>
    /// Feedback part of the configuration.
    /// </summary>
    public interface IFeedbackConfigurationService
    {
    }
}
