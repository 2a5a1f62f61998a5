namespace RenriRix.Enums
{
    /// <summary>
    /// The applications the controller runs with.
    /// </summary>
    public enum AppType
    {
        unknown = 0,
        autocad,
        revit,
        bricscad,
        belvilixautocad,
        belvilixrevit,
        belvilixbricscad,
        connect,
        controller
    }
}
