/*
 * Geometry of a space object: a geometry kind and its data object.
 */
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Numerics
{
    public interface IGeometry
    {
        GeometryType Type { get; }

        IGeometryData Data { get; }
    }
}
