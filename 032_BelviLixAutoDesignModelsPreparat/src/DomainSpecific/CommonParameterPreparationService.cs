/*
 * Prepares a parameter in two steps: its geometry is prepared first, then it is orientated against
 * a reference taken from a virtual property that defaults to room boundaries. The abstract base
 * holds both collaborators as settable properties, and the default subclass only forwards to the
 * base.
 */
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Preparations.Enums;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;
using BelviLix.AutoDesign.Models.Extensions;

namespace BelviLix.AutoDesign.Models.Preparations.Services.DomainSpecific
{
    /// <summary>
    /// Subclasses change the reference by overriding ParameterOrientationRef, which Prepare reads
    /// on each call.
    /// </summary>
    internal abstract class CommonParameterPreparationService :
        IMADParameterPreparationService
    {
        public CommonParameterPreparationService(
            IGeometryPreparationService geometry, 
            ISpaceOrientationService orientation)
        {
            Geometry = geometry;
            Orientation = orientation;
        }

        //-// P R O P E R T I E S \\-\\

        public IGeometryPreparationService Geometry { get; set; }

        public ISpaceOrientationService Orientation { get; set; }

        public virtual OrientationReference ParameterOrientationRef => 
            OrientationReference.RoomBoundaries;

        public virtual void Prepare(IMADParameter parameter)
        {
            // Geometry preparation runs before orientation, and overrides that call base keep this
            // order.
            Geometry.Prepare(parameter);
            Orientation
                .OrientateParameter(parameter, ParameterOrientationRef);
        }
    }

    internal class DefaultParameterPreparationService : CommonParameterPreparationService
    {
        public DefaultParameterPreparationService(IGeometryPreparationService geometry, 
            ISpaceOrientationService orientation) : base(geometry, orientation)
        {
        }

        /// <summary>
        /// This override only forwards to base, so it behaves exactly like the inherited Prepare.
        /// </summary>
        public override void Prepare(IMADParameter parameter)
        {
            base.Prepare(parameter);
        }
    }
}
