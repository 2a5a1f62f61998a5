/*
 * An obstacle in a space: a labeled object with geometry and an obstacle kind.
 */
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface IObstacle : ISpaceObjectBase
    {
        ObstacleType Type { get; }
    }
}
