using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;

namespace BelviLix.AutoDesign.Models.Preparations.Services
{
    /// <inheritdoc/>
    /// <summary>
    /// Turns the routed solutions back from the coordinate system the parameter was oriented to.
    /// </summary>
    public class MADResultPreparationService : IMADResultPreparationService
    {
        private readonly ISpaceOrientationService _orientation;

        public MADResultPreparationService(ISpaceOrientationService orientation)
        {
            _orientation = orientation;
        }

        /// <inheritdoc />
        public void Prepare(IMADResult result, IMADParameter parameter)
        {
            var system = parameter?.Options?.RouteOptions?.CoordinateSystem2D;
            if (result?.Solutions == null || system == null)
            {
                return;
            }

            _orientation.OrientateResult(result, system);
        }
    }
}
