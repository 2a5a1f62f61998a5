/*
 * Builds legacy radiator connection options from AutoDesign IOptions. Only the pipe spacing, the
 * start point and the same-direction flag come from the options; every other setting is a
 * DefaultValues.RadiatorConnection default. SetRoutingFactors then fills the three cost factors on
 * the built object. It takes them from ML routing parameters when ML is on and its metadata has
 * that type, otherwise from the route preferences, and falls back to defaults.
 */
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

using SyveRia.Models;
using SyveRia.Adapter.Extensions.MAD;
using SyveRia.Adapter.Extensions.MAD.Data.Parameter;

using RadiatorConnections.BL.Models.Parameters;

using UnderfloorHeating.Common;
using BelviLix.AutoDesign.ML.Common.Models.RadiatorConnections;

namespace SyveRia.Adapter.Extensions.MAD;

public static class MADOptionsExtensions
{
    public static RadiatorConnectionOptions ToLegacyRadiator(this IOptions options)
    {
        // The int cast drops any fraction of SegmentSpacing. Only the first start is used, and
        // First throws InvalidOperationException when StartList is empty.
        RadiatorConnectionOptions legacyOptions = new RadiatorConnectionOptions
        {
            AddGuideLinesUnderRadiators = DefaultValues.RadiatorConnection.defaultAddGuideLinesUnderRadiators,
            DistanceBetweenSupplyAndReturnPipesMm = (int)options.RouteOptions.SegmentSpacing,
            FixedRadiatorOrdering = DefaultValues.RadiatorConnection.defaultFixedRadiatorOrdering,
            GridLength = DefaultValues.RadiatorConnection.defaultGridLength,
            GuideLines = DefaultValues.RadiatorConnection.defaultGuideLines,
            MainPipeSizeMm = DefaultValues.RadiatorConnection.defaultMainPipeSizeMm,
            PreferWalls = DefaultValues.RadiatorConnection.defaultPreferWalls,
            PreferredHeightMm = DefaultValues.RadiatorConnection.defaultPreferredHeightMm,
            InvertSystems = DefaultValues.RadiatorConnection.defaultSystemsInverted,
            RoomTypeOrderWeights = DefaultValues.RadiatorConnection.defaultRoomTypeOrderWeights,
            RougherGridLength = DefaultValues.RadiatorConnection.defaultRougherGridLength,
            RouteRadiatorConnections = DefaultValues.RadiatorConnection.defaultRouteRadiatorConnections,
            StartPoint = options.RouteOptions.StartList.First().Position.ToPoint3D(),
            BiasedRouteFinding = DefaultValues.RadiatorConnection.defaultBiasedRouteFinding,
            SameDirectionSystems = options.RouteOptions.RouteConfigurationType == RouteConfigurationType.AutoSameDirection
        };

        // This call writes ObstacleCostFactor, BendFactor and PreferWallsFactor onto the object
        // built above, so it has to come after construction.
        options.SetRoutingFactors(legacyOptions);

        return legacyOptions;
    }

    private static void SetRoutingFactors(this IOptions options, RadiatorConnectionOptions legacyOptions)
    {
        // Both checks must pass. With ML enabled but MLMeta null or of another type, the factors
        // come from the preference branch instead.
        if (options.MLEnabled && options.MLMeta is RoutingParameters mlMeta)
        {
            legacyOptions.ObstacleCostFactor = mlMeta.ObstacleCost;
            legacyOptions.BendFactor = mlMeta.BendCost;
            legacyOptions.PreferWallsFactor = mlMeta.PreferWallsCost;
        }
        else
        {
            // A null RoutePreferences gives null through ?., and ?? then puts in the default. Each
            // of the three factors falls back on its own.
            legacyOptions.BendFactor = options.RoutePreferences?.GetBendFactor() ?? DefaultValues.RadiatorConnection.DefaultBendFactor;
            legacyOptions.ObstacleCostFactor = options.RoutePreferences?.GetObstacleFactor() ?? DefaultValues.RadiatorConnection.DefaultObstacleCostFactor;
            legacyOptions.PreferWallsFactor = options.RoutePreferences?.GetPreferWallFactor() ?? DefaultValues.RadiatorConnection.DefaultPreferWallsFactor;
        }
    }
}
