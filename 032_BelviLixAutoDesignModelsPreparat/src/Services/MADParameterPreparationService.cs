/*
 * Chooses the parameter preparation for the design domain in the parameter's options and runs it.
 * A new domain preparation is built on every call, and the injected geometry and orientation
 * services are passed to it.
 */
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;
using BelviLix.AutoDesign.Models.Preparations.Services.DomainSpecific;

namespace BelviLix.AutoDesign.Models.Preparations.Services
{
    /// <inheritdoc/>
    /// <summary>
    /// Hands a parameter to the preparation of its design domain.
    /// </summary>
    public class MADParameterPreparationService : IMADParameterPreparationService
    {
        private readonly IGeometryPreparationService _geometry;
        private readonly ISpaceOrientationService _orientation;

        public MADParameterPreparationService(IGeometryPreparationService geometry, ISpaceOrientationService orientation)
        {
            _geometry = geometry;
            _orientation = orientation;
        }

        /// <inheritdoc />
        public void Prepare(IMADParameter parameter)
        {
            // A null parameter or options falls back to DesignDomain.None, which selects the
            // default preparation. The parameter is still passed on even when it is null.
            GetDomainService(parameter?.Options?.DesignDomain ?? DesignDomain.None).Prepare(parameter);
        }

        private IMADParameterPreparationService GetDomainService(DesignDomain domain)
        {
            // Only underfloor heating and radiator heating have their own preparation. Every other
            // domain, None included, uses the default one.
            return domain switch
            {
                DesignDomain.UnderfloorHeating => new UnderfloorHeatingParameterPreparationService(_geometry, _orientation),
                DesignDomain.RadiatorHeating => new RadiatorHeatingParameterPreparationService(_geometry, _orientation),
                _ => new DefaultParameterPreparationService(_geometry, _orientation)
            };
        }
    }
}
