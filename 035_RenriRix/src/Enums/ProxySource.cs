namespace RenriRix.Enums
{
    /// <summary>
    /// Where the proxy of the browser and the downloads comes from.
    /// </summary>
    public enum ProxySource
    {
        None,
        System,
        User
    }
}
