/*
 * A room in a space: its kind, the route types allowed in it as combinable RouteType flags, and an
 * entry point.
 */
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface IRoom : ISpaceObjectBase
    {
        RoomType Type { get; }

        RouteType RouteTypeConstrain { get; }

        IRoutePoint EntryPoint { get; }
    }
}
