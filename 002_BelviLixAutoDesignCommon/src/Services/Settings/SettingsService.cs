/*
 * An empty settings service with no members of its own.
 */
using BelviLix.AutoDesign.Common.Interfaces.Services.Settings;

namespace BelviLix.AutoDesign.Common.Services.Settings
{
    public class SettingsService : ISettingsService
    {
    }
}
