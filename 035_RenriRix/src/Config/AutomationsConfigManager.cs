namespace RenriRix.Config
{
    /// <summary>
    /// Automations settings.
    /// </summary>
    public class AutomationsConfigManager
    {
    }
}
