using BelviLix.AutoDesign.Models.Interfaces;

namespace SyveRia.Adapter.Interfaces;

/// <summary>
/// The parameter a legacy engine routes, with the custom providers that override its defaults.
/// </summary>
public interface IDesignParameterProvider
{
    IMADParameter Parameter { get; }

    IRoomCostProvider CustomRoomCostProvider { get; }

    IRoomTypeDiscountProvider CustomRoomTypeDiscountProvider { get; }

    IOptionValueProvider CustomOptionValueProvider { get; }
}
