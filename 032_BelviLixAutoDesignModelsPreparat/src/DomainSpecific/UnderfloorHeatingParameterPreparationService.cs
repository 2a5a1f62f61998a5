/*
 * Prepares underfloor-heating parameters using only the common preparation, while reporting
 * external walls as the orientation reference for the parameter.
 */
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Preparations.Enums;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;

namespace BelviLix.AutoDesign.Models.Preparations.Services.DomainSpecific
{
    internal class UnderfloorHeatingParameterPreparationService : CommonParameterPreparationService
    {
        public UnderfloorHeatingParameterPreparationService(IGeometryPreparationService geometry, ISpaceOrientationService orientation) 
            : base(geometry, orientation)
        {
        }

        /// <summary>
        /// Overrides the base orientation reference so orientation is taken from the external
        /// walls.
        /// </summary>
        public override OrientationReference ParameterOrientationRef => OrientationReference.ExternalWalls;

        public override void Prepare(IMADParameter parameter)
        {
            base.Prepare(parameter);
        }

        private void PrepareWithML(IMADParameter parameter)
        {
        }
    }
}
