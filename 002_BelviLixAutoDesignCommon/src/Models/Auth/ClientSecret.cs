namespace BelviLix.AutoDesign.Common.Models.Auth
{
    /// <summary>
    /// Secret of a client application, found by its application id and key.
    /// </summary>
    public class ClientSecret
    {
        public string AppId { get; set; }
        public string AppKey { get; set; }
        public string Secret { get; set; }
    }
}
