/*
 * One routed line: its connection type, RouteType flags, total length and its segments.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IRoute
    {
        ConnectionType ConnectionType { get; }

        RouteType RouteType { get; }

        double Length { get; }

        IEnumerable<IRouteSegment> Segments { get; }
    }
}
