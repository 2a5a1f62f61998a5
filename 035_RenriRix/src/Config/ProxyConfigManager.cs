namespace RenriRix.Config
{
    /// <summary>
    /// Proxy settings.
    /// </summary>
    public class ProxyConfigManager
    {
    }
}
