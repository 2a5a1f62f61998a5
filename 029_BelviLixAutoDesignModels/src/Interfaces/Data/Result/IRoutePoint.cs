/*
 * A point on a route: 3D position, 3D direction and 2D size.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IRoutePoint
    {
        IVector3<double> Position { get; }

        IVector3<double> Direction { get; }

        IVector2<double> Size { get; }
    }
}
