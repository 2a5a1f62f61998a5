namespace RenriRix.Enums
{
    /// <summary>
    /// Where the loaded configuration came from.
    /// </summary>
    public enum ConfigLoadStatus
    {
        Unknown = 0,
        Offline,
        Online
    }
}
