/*
 * Exposes the design parameter after the ML service has adjusted it in the constructor. The
 * adjustment is skipped when no service is given.
 */
using SyveRia.Adapter.Interfaces;
using BelviLix.AutoDesign.ML.Service.Interfaces.Services;
using BelviLix.AutoDesign.Models.Interfaces;

namespace SyveRia.Adapter.Services
{
    public class UnderFloorHeatingParameterProvider : IDesignParameterProvider
    {
        private IUnderfloorHeatingMLServices _mlService;

        public UnderFloorHeatingParameterProvider(IMADParameter madParam, IUnderfloorHeatingMLServices mlService)
        {
            _mlService = mlService;
            Parameter = madParam;
            mlService?.AdjustParameter(madParam);
        }

        public IMADParameter Parameter { get; }
        /// <summary>
        /// These three properties have no setter and are not assigned here, so they stay null.
        /// </summary>
        public IRoomCostProvider CustomRoomCostProvider { get; }
        public IRoomTypeDiscountProvider CustomRoomTypeDiscountProvider { get; }
        public IOptionValueProvider CustomOptionValueProvider { get; } 
    }
}
