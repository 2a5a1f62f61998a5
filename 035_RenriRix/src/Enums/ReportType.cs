namespace RenriRix.Enums
{
    /// <summary>
    /// Kind of report sent to support. Contact is the support contact with the session log, the same report as an
    /// issue.
    /// </summary>
    public enum ReportType
    {
        Unknown = 0,
        Issue,
        Suggestion,
        Contact = Issue
    }
}
