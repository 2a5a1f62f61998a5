/*
 * An empty UI configuration part with no members of its own.
 */
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;

namespace BelviLix.AutoDesign.Common.Services.Configuration
{
    public class UIConfigurationService : IUIConfigurationService
    {
    }
}
