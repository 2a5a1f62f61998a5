/*
 * Settings for one routing run: the pattern, a 2D coordinate system, start and end point lists,
 * wall clearance, normal and denser segment spacing, maximum route length and minimum segment
 * length, plus switches for spacing override, outline fixing and safe-angle mode.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface IRouteOptions
    {
        RouteConfigurationType RouteConfigurationType { get; }

        ICoordinateSystem2D CoordinateSystem2D { get; }

        IEnumerable<IRoutePoint> StartList { get; }

        IEnumerable<IRoutePoint> EndList { get; }

        double WallClearance { get; }

        double SegmentSpacing { get; }

        double DenserPatternSegmentSpacing { get; }

        double MaxRouteLength { get; }

        double MinimumSegmentLength { get; }

        bool AllowSegmentSpacingOverride { get; }

        bool FixRoomOutlines { get; }

        bool EnableSafeAngleMode { get; }
    }
}
