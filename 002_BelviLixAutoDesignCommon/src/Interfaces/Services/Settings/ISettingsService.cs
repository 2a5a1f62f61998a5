namespace BelviLix.AutoDesign.Common.Interfaces.Services.Settings
{
    /// <summary>
    /// User settings of the AutoDesign modules.
    /// </summary>
    public interface ISettingsService
    {
    }
}
