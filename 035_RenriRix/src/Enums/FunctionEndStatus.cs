namespace RenriRix.Enums
{
    /// <summary>
    /// How a feature's run ended, for its metric.
    /// </summary>
    public enum FunctionEndStatus
    {
        Success,
        Cancel,
        NoResultsFound,
        Exception
    }
}
