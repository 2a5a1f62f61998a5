/*
 * Routing preferences: three weighted by PreferenceImpact and one on/off switch for preferring
 * space boundaries.
 */
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface IRoutePreferences
    {
        PreferenceImpact AvoidBends { get; }

        PreferenceImpact AvoidObstacles { get; }

        PreferenceImpact PreferWalls { get; }

        bool PreferSpaceBoundaries { get; }
    }
}
