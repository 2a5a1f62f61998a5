using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace SyveRia.Adapter.Extensions.MAD.Data.Parameter;

public static class RoutePreferencesExtensions
{
    /// <summary>
    /// Routing factors from the user's preferences; null where the preference gives no value (the default applies).
    /// </summary>
    public static double? GetBendFactor(this IRoutePreferences preferences) => preferences.AvoidBends.ToFactor();

    public static double? GetObstacleFactor(this IRoutePreferences preferences) => preferences.AvoidObstacles.ToFactor();

    public static double? GetPreferWallFactor(this IRoutePreferences preferences) => preferences.PreferWalls.ToFactor();

    private static double? ToFactor(this PreferenceImpact impact) =>
        impact switch
        {
            PreferenceImpact.None => null,
            _ => throw new ArgumentOutOfRangeException(nameof(impact), impact, null)
        };
}
