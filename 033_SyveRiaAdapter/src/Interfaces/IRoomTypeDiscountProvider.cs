using BelviLix.AutoDesign.Models.Enums;

namespace SyveRia.Adapter.Interfaces;

/// <summary>
/// Discount (order weight) per room type, read from the user's parameters.
/// </summary>
public interface IRoomTypeDiscountProvider
{
    void Initialize(object userParameters);

    int this[RoomType roomType] { get; set; }

    Dictionary<RoomType, int> GetRoomTypeDiscounts();
}
