/*
 * Options of a routing request: route options and preferences, culture and country code, design
 * domain, viewer mode and title, router flags, a timeout in milliseconds and a routing version,
 * plus the inherited ML switch and metadata.
 */
using System;
using System.Globalization;
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface IOptions : IMLOptions
    {
        IRouteOptions RouteOptions { get; }

        IRoutePreferences RoutePreferences { get; }

        CultureInfo Culture { get; }

        string CountryCode { get; }

        DesignDomain DesignDomain { get; }

        ViewerMode ViewerMode { get; }

        RouterFlags RouterFlags { get; }

        string ViewerTitle { get; }

        int RoutingTimeoutMs { get; }

        Version RoutingVersion { get; }
    }
}
