namespace RenriRix.Enums
{
    /// <summary>
    /// Outcome of adding a product to the CAD add-on's project.
    /// </summary>
    public enum BelviLixApiResultType
    {
        NotRun,
        Success,
        Cancelled,
        ExceptionOccoured
    }
}
