/*
 * Maps the model-side design domain enum to the interface-side domain feature enum by matching
 * member names. The resulting name is part of adapter feature version keys and adapter loading.
 */
using BelviLix.AutoDesign.AppInterfaces.Enums;
using System;
using DesignDomainModel = BelviLix.AutoDesign.Models.Enums.DesignDomain;
using DomainFeature = BelviLix.AutoDesign.AppInterfaces.Enums.DomainFeature;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions
{
  public static class EnumExtensions
  {
    public static DomainFeature ToDomainFeature(this DesignDomainModel dd)
    {
      switch (dd)
      {
        case DesignDomainModel.Undefined:
          return DomainFeature.Undefined;
        case DesignDomainModel.Radiator:
          return DomainFeature.Radiator;
        case DesignDomainModel.UnderfloorHeating:
          return DomainFeature.UnderfloorHeating;
        case DesignDomainModel.SnowMelting:
          return DomainFeature.SnowMelting;
        // Any domain without a case here throws, so a new DesignDomain member needs its own case
        // before options for it can produce a feature key.
        default:
          throw new ArgumentOutOfRangeException(nameof(dd), dd, null);
      }
    }
  }
}
