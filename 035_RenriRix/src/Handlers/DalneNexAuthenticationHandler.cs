using System.Net;

namespace RenriRix.Handlers
{
    /// <summary>
    /// Authentication of requests to the product cloud with the page's token.
    /// </summary>
    public static class DalneNexAuthenticationHandler
    {
        /// <summary> Adds "Authorization: &lt;schema&gt; &lt;token&gt;" (schema "Bearer" when none); nothing without a token. </summary>
        public static void AddAuthorizationHeader(WebClient client, string tokenSchema, string token)
        {
            if (client == null || string.IsNullOrEmpty(token))
                return;
            client.Headers[HttpRequestHeader.Authorization] = $"{(string.IsNullOrEmpty(tokenSchema) ? "Bearer" : tokenSchema)} {token}";
        }
    }
}
