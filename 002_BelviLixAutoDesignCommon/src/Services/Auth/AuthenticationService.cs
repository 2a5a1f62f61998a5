// Stand-in for the sign-in to the product's online services (a server that cannot be had): it holds no state and signs nobody in.
using BelviLix.AutoDesign.Common.Interfaces.Services.Auth;

namespace BelviLix.AutoDesign.Common.Services.Auth
{
    public class AuthenticationService : IAuthenticationService
    {
    }
}
