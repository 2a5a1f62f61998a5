namespace RenriRix.Enums
{
    /// <summary>
    /// What the controller runs as: the Connect plug-in of a CAD platform, or the pure controller of BelviLix.
    /// </summary>
    public enum MCCType
    {
        Unknown = 0,
        PureController,
        PureControllerMCACA,
        PureControllerMCREV,
        PureControllerMCBRX,
        ConnectForAutoCAD,
        ConnectForRevit,
        ConnectForBricsCAD
    }
}
