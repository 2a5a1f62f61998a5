/*
 * Each call creates a new authentication or authorization service; nothing is cached or shared
 * between callers.
 */
using BelviLix.AutoDesign.Common.Interfaces.Services.Auth;
using BelviLix.AutoDesign.Common.Services.Auth;

namespace BelviLix.AutoDesign.Common.Factories.Internal
{
    internal static class AuthFactory
    {
        internal static IAuthenticationService CreateAuthenticationService()
        {
            return new AuthenticationService();
        }

        internal static IAuthorizationService CreateAuthorizationService()
        {
            return new AuthorizationService();
        }
    }
}
