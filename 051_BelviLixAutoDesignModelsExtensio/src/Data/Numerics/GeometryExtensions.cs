using System;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;

namespace BelviLix.AutoDesign.Models.Extensions.Data.Numerics
{
    public static class GeometryExtensions
    {
        /// <summary>
        /// Returns the 2D outline of an extrusion geometry; other geometry types are not supported.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown when the geometry is not an extrusion.</exception>
        public static IPolygon2 GetOutline(this IGeometry geometry)
        {
            if (geometry.Type == GeometryType.Extrusion && geometry.Data is IExtrusionGeometryData extrusionData)
            {
                return extrusionData.Outline;
            }

            throw new InvalidOperationException("Geometry type (" + geometry.Type.ToString("G") + ") not supported");
        }

        /// <summary>
        /// Returns the edges of the geometry's 2D outline (closed: the last edge runs back to the first vertex).
        /// </summary>
        public static System.Collections.Generic.List<LineSegment2> GetLines2(this IGeometry geometry)
        {
            return geometry.GetOutline().GetLineSegments();
        }

        /// <summary>
        /// Returns the geometry data as the given concrete type, or null when it is of another type.
        /// </summary>
        public static T As<T>(this IGeometryData data) where T : class, IGeometryData
        {
            return data as T;
        }
    }
}
