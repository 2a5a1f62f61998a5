using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;
using BelviLix.AutoDesign.Models.Preparations.Enums;

namespace BelviLix.AutoDesign.Models.Preparations.Interfaces.Services
{
    /// <summary>
    /// Turns a routing parameter into a coordinate system aligned with its dominant walls, and the
    /// routed result back.
    /// </summary>
    public interface ISpaceOrientationService
    {
        void RotateParameter(IMADParameter parameter, IAngle angle, bool clockwise = true);

        void FlipParameterVertically(IMADParameter parameter);

        void FlipParameterHorizontally(IMADParameter parameter);

        ICoordinateSystem2D? OrientateParameter(IMADParameter parameter, OrientationReference orientationRef);

        void OrientateParameter(IMADParameter parameter, ICoordinateSystem2D system);

        void OrientateResult(IMADResult result, ICoordinateSystem2D system);

        bool IsValidNonDefaultCoordinateSystem(ICoordinateSystem2D system);
    }
}
