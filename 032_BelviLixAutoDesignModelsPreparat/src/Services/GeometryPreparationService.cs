/*
 * Cleans room and obstacle outlines of a routing parameter in place. Prepare walks both lists and
 * passes each extrusion outline to PrepareOutline, which removes every vertex that almost equals
 * the vertex before it.
 */
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;

namespace BelviLix.AutoDesign.Models.Preparations.Services
{
    /// <inheritdoc/>
    /// <summary>
    /// Removes repeated consecutive vertices from the extrusion outlines of rooms and obstacles, so
    /// that no zero-length edge reaches the orientation and routing steps.
    /// </summary>
    public class GeometryPreparationService : IGeometryPreparationService
    {
        /// <inheritdoc />
        public void Prepare(IMADParameter parameter)
        {
            var space = parameter?.Space;
            if (space == null)
            {
                return;
            }

            // A null Rooms or Obstacles list is treated as empty.
            foreach (var room in space.Rooms ?? Enumerable.Empty<IRoom>())
            {
                // Geometry that is not a Geometry holding ExtrusionGeometryData gives null here,
                // and PrepareOutline then does nothing.
                PrepareOutline((room.Geometry as Geometry)?.Data as ExtrusionGeometryData);
            }

            foreach (var obstacle in space.Obstacles ?? Enumerable.Empty<IObstacle>())
            {
                PrepareOutline((obstacle.Geometry as Geometry)?.Data as ExtrusionGeometryData);
            }
        }

        private static void PrepareOutline(ExtrusionGeometryData data)
        {
            var vertices = data?.Outline?.Vertices;
            if (vertices == null || vertices.Count < 2)
            {
                return;
            }

            // Walking backward keeps the indices still to be checked valid after RemoveAt.
            // Example: A, A', A'' (all almost equal) removes A'' and then A', leaving A. The first
            // vertex is never removed, and the last vertex is not compared with the first.
            for (int i = vertices.Count - 1; i > 0; i--)
            {
                if (vertices[i].IsAlmostEqual(vertices[i - 1]))
                {
                    vertices.RemoveAt(i);
                }
            }
        }
    }
}
