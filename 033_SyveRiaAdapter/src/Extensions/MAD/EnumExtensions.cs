/*
 * Maps AutoDesign enums onto the legacy SyveRia routing enums. It also looks up per-type default
 * costs and weights in the DefaultValues.RadiatorConnection tables. A lookup of a key that is not
 * in its table throws ArgumentOutOfRangeException instead of returning a fallback. The enum
 * mappings throw the same exception for values they do not list. The room weight dictionary is
 * rebuilt with string keys on each call.
 */
using RoomTypeCost = System.Collections.Generic.Dictionary<string, int>;

using UnderfloorHeating.Common;

using BelviLix.AutoDesign.Models.Enums;

using SyveRia.Enums;

using RoutingPattern = SyveRia.Enums.RoutingPattern;
using ObstacleType = SyveRia.Enums.ObstacleType;
using RouteType = SyveRia.Enums.RouteType;

namespace SyveRia.Adapter.Extensions.MAD;

public static class EnumExtensions
{
    /// <summary>
    /// Looks up the room type's default cost and widens it to double. A RoomType missing from
    /// defaultRoomTypeCosts throws.
    /// </summary>
    public static double ToCost(this RoomType type) => DefaultValues.RadiatorConnection.defaultRoomTypeCosts.ContainsKey(type) ?
                                                       DefaultValues.RadiatorConnection.defaultRoomTypeCosts[type] :
                                                       throw new ArgumentOutOfRangeException(nameof(type), type, null);

    public static RoomTypeCost GetDefaultRoomCostsDictionary()
    {
        // Each key is turned into a string with ToString, and a new dictionary is built on every
        // call, so callers can change it without touching the defaults. Add throws if two keys
        // produce the same string.
        var roomWeightsAkaDiscount = new RoomTypeCost();
        foreach (var roomWeightPair in DefaultValues.RadiatorConnection.defaultRoomTypeOrderWeightsAkaDiscount)
        {
            roomWeightsAkaDiscount.Add(roomWeightPair.Key.ToString(), roomWeightPair.Value);
        }
        return roomWeightsAkaDiscount;
    }

    public static ObstacleType ToLegacy(this BelviLix.AutoDesign.Models.Enums.ObstacleType type)
    {
        // Several AutoDesign kinds collapse into one legacy kind, so the mapping cannot be
        // reversed. Unknown, Generic, BarrierFence and Room all become Unknown. LightFixture and
        // Roof become Obstacle. Floor and Wall become Structure.
        switch (type)
        {
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.Unknown:
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.Generic:
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.BarrierFence:
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.Room:
                return ObstacleType.Unknown;
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.Void:
                return ObstacleType.OpenSpace;
            // Light fixtures are treated as plain obstacles by the legacy engine.
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.LightFixture:
                return ObstacleType.Obstacle;
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.Floor:
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.Wall:
                return ObstacleType.Structure;
            case BelviLix.AutoDesign.Models.Enums.ObstacleType.Roof:
                return ObstacleType.Obstacle;
            default:
                // A value with no case here throws, so a new AutoDesign obstacle kind needs its
                // own case.
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    /// <summary>
    /// Copies only the Supply, Return and OpenEnded flags one by one into the legacy flags enum,
    /// and any other bits are dropped. For example, Supply|Return becomes legacy Supply|Return, and
    /// a value with none of the three gives None.
    /// </summary>
    public static RouteType ToLegacy(this BelviLix.AutoDesign.Models.Enums.RouteType type)
    {
        RouteType legacyRouteType = RouteType.None;

        if (type.HasFlag(BelviLix.AutoDesign.Models.Enums.RouteType.Supply))
        {
            legacyRouteType |= RouteType.Supply;
        }
        if (type.HasFlag(BelviLix.AutoDesign.Models.Enums.RouteType.Return))
        {
            legacyRouteType |= RouteType.Return;
        }
        if (type.HasFlag(BelviLix.AutoDesign.Models.Enums.RouteType.OpenEnded))
        {
            legacyRouteType |= RouteType.OpenEnded;
        }

        return legacyRouteType;
    }

    /// <summary>
    /// Uses the same lookup-or-throw pattern as ToCost, against the table of near-cell preference
    /// weights per obstacle kind.
    /// </summary>
    public static double GetNearCellPreferFactor(this BelviLix.AutoDesign.Models.Enums.ObstacleType type) =>
        DefaultValues.RadiatorConnection.obstacleNearCellPreferWeight.ContainsKey(type) ?
        DefaultValues.RadiatorConnection.obstacleNearCellPreferWeight[type] :
        throw new ArgumentOutOfRangeException(nameof(type), type, null);

    /// <summary>
    /// Uses the same lookup-or-throw pattern, against the table of obstacle difficulty levels.
    /// </summary>
    public static double GetDifficultyLevel(this BelviLix.AutoDesign.Models.Enums.ObstacleType type) =>
        DefaultValues.RadiatorConnection.obstacleDifficultyLevels.ContainsKey(type) ?
        DefaultValues.RadiatorConnection.obstacleDifficultyLevels[type] :
        throw new ArgumentOutOfRangeException(nameof(type), type, null);

    /// <summary>
    /// Only the three listed auto configurations have a legacy pattern. Every other value,
    /// AutoSameDirection included, throws.
    /// </summary>
    public static RoutingPattern ToLegacyUFH(this RouteConfigurationType rct) =>
        rct switch
        {
            RouteConfigurationType.AutoTwoPipe => RoutingPattern.Modular,
            RouteConfigurationType.AutoSpiral => RoutingPattern.Meander,
            RouteConfigurationType.AutoGrid => RoutingPattern.TwoSided,
            _ => throw new ArgumentOutOfRangeException(nameof(rct), rct, null)
        };
}
