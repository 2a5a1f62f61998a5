/*
 * Maps each design domain to the routing method run for it; radiator heating, air handling, cable
 * trays and underfloor heating each have a matching MADMethod.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using DesignDomain = BelviLix.AutoDesign.Models.Enums.DesignDomain;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    public static class DesignDomainExtensions
    {
        public static MADMethod ToMADMethod(this DesignDomain domain)
        {
            switch (domain)
            {
                case DesignDomain.RadiatorHeating:
                    return MADMethod.RadiatorHeatingRouting;
                case DesignDomain.AirHandling:
                    return MADMethod.AirHandlingRouting;
                case DesignDomain.CableTrays:
                    return MADMethod.CableTrayRouting;
                case DesignDomain.UnderfloorHeating:
                    return MADMethod.UnderfloorHeatingRouting;
                default:
                    // Any other domain value, including an undefined numeric one, throws
                    // ArgumentOutOfRangeException carrying that value.
                    throw new ArgumentOutOfRangeException(nameof(domain), domain, null);
            }
        }
    }
}
