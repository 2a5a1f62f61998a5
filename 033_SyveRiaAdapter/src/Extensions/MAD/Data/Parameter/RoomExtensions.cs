using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

using SyveRia.Models;

namespace SyveRia.Adapter.Extensions.MAD.Data.Parameter;

public static class RoomExtensions
{
    /// <summary>
    /// Builds the routing engine's room: outline, routing cost of its type, route constraint and the centre for its
    /// label.
    /// </summary>
    public static AutoRouterRoom ToLegacy(this IRoom room) => new AutoRouterRoom
    {
        Id = room.Id,
        Name = room.Description,
        Area = room.Geometry.ToPolygon2D(),
        Cost = room.Type.ToCost(),
        RouteTypeConstrain = room.RouteTypeConstrain.ToLegacy(),
        IsRestricted = room.Type == RoomType.FireCompartment,
        TextPoint3D = room.Geometry.GetCenterPoint()
    };
}
