using System;
using Newtonsoft.Json;
using RenriRix.Data;
using RenriRix.Handlers;

namespace RenriRix.Config
{
    /// <summary>
    /// The product page's sign-in, kept for the session.
    /// </summary>
    public class AuthenticationConfigManager
    {
        private AuthenticationInformation authenticationInformation;

        public bool HasAuthenticationInformation => authenticationInformation != null;

        public bool TryGetAuthenticationInformation(out AuthenticationInformation information)
        {
            information = authenticationInformation;
            return information != null;
        }

        /// <summary> Keeps the page's sign-in (JSON); an empty text clears it. </summary>
        public bool TrySetAuthenticationInformation(string json)
        {
            try
            {
                authenticationInformation = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<AuthenticationInformation>(json);
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
                return false;
            }
        }
    }
}
