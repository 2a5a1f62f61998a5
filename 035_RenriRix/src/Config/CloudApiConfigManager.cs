namespace RenriRix.Config
{
    /// <summary>
    /// Settings of the product cloud API.
    /// </summary>
    public class CloudApiConfigManager
    {
    }
}
