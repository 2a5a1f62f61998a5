namespace RenriRix.Config
{
    /// <summary>
    /// Where reports go and whether the user is asked to send one.
    /// </summary>
    public class ReportConfigManager
    {
        public string SupportEmailAddress => ConfigManager.Config?.Settings?.SupportEmailAddress ?? string.Empty;
        public bool IsErrorReportingEnabled => ConfigManager.Config?.Settings?.IsErrorReportingEnabled ?? false;
    }
}
