/*
 * Declares how an obstacle is built: from a position, size and rotation, or from a world polygon
 * with a rotation about Z.
 */
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Interfaces
{
    /// <summary>
    /// Creates obstacles of a room.
    /// </summary>
    public interface IObstacleFactory
    {
        Obstacle Create(Vector3 position, Vector3 size, float rotation);
        Obstacle FromWorldPolygon(Polygon wPolygon, double rotationZ);
    }
}
