namespace RenriRix.Interfaces
{
    /// <summary>
    /// Gives the access token for downloads of the product cloud.
    /// </summary>
    public interface ITokenProvider
    {
        string GetToken();
    }
}
