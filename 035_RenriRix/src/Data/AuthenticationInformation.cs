namespace RenriRix.Data
{
    /// <summary>
    /// The sign-in of the product page, as the page stores it in the host and asks it back.
    /// </summary>
    public class AuthenticationInformation
    {
        public string TokenSchema { get; set; }
        public string Token { get; set; }
        public string UserName { get; set; }
    }
}
