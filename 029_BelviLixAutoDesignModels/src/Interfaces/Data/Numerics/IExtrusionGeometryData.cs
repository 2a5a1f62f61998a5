using BelviLix.AutoDesign.Math.Interfaces.Geometry;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Numerics
{
    /// <summary>
    /// An outline extruded by Height, starting ZOffset above the floor.
    /// </summary>
    public interface IExtrusionGeometryData : IGeometryData
    {
        IPolygon2 Outline { get; }

        double Height { get; }

        double ZOffset { get; }
    }
}
