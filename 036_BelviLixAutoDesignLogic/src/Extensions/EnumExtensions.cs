/*
 * Maps enums to values used elsewhere in the logic: validation severities to error levels, and
 * router flags or design domains to a routing engine generation number (1 or 2).
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Logic.Extensions;

/// <summary>
///  Public extension tools for several enums.
/// </summary>
public static class EnumExtensions
{
    #region ValidationErrorSeverity

    public static ErrorLevel ToErrorLevel(this ValidationErrorSeverity severity)
    {
        // Each severity maps to the level of the same name, and any other value throws.
        return severity switch
        {
            ValidationErrorSeverity.INFO => ErrorLevel.INFO,
            ValidationErrorSeverity.WARNING => ErrorLevel.WARNING,
            ValidationErrorSeverity.ERROR => ErrorLevel.ERROR,
            _ => throw new ArgumentOutOfRangeException(nameof(severity))
        };
    }

    #endregion
    
    
    #region DesignDomain

    public static int GetDefaultEngineGeneration(this DesignDomain domain)
    {
        // Only DUCTSIZER defaults to generation 1. NONE, BELVILIX and CLASSIC default to 2, and
        // unlisted values throw.
        return domain switch
        {
            DesignDomain.NONE => 2,
            DesignDomain.BELVILIX => 2,
            DesignDomain.DUCTSIZER => 1,
            DesignDomain.CLASSIC => 2,
            _ => throw new ArgumentOutOfRangeException(nameof(domain), domain, null)
        };
    }

    #endregion

    #region RouterFlags

    public static int GetEngineGeneration(this RouterFlags routerFlags)
    {
        switch (routerFlags)
        {
            case RouterFlags.USE_ROUTING_ENGINE_GEN_1:
                return 1;
            case RouterFlags.USE_ROUTING_ENGINE_GEN_2:
                return 2;
        }

        // -1 marks flags that name neither generation, so MADOptionsExtensions.GetEngineGeneration
        // falls back to the design domain's default.
        return -1;
    }
    

    #endregion
}
