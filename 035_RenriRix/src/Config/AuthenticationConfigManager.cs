namespace RenriRix.Config
{
    /// <summary>
    /// Authentication settings.
    /// </summary>
    public class AuthenticationConfigManager
    {
    }
}
