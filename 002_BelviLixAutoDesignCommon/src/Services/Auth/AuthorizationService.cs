// Stand-in for the authorization against the product's online services (a server that cannot be had): it grants nothing.
using BelviLix.AutoDesign.Common.Interfaces.Services.Auth;

namespace BelviLix.AutoDesign.Common.Services.Auth
{
    public class AuthorizationService : IAuthorizationService
    {
    }
}
