/*
 * Kind of a room in a routing request, read from IRoom.Type; Undefined is the zero default.
 */
namespace BelviLix.AutoDesign.Models.Enums
{
    public enum RoomType
    {
        Undefined,
        Unknown,
        Apartment,
        Balcony,
        Exhaust,
        FireCompartment,
        FlightCorridor,
        Office,
        ParapetSpace,
        Roof,
        Supply,
        Wall
    }
}
