namespace RenriRix.Enums
{
    /// <summary>
    /// Where a feature runs: in the Connect plug-in, in the pure controller, or as a request to the service.
    /// </summary>
    public enum FeatureMode
    {
        Request = 0,
        Normal,
        Connect,
        Controller,
        KeepOpen,
        MultiInsert,
        SelectionTool
    }
}
