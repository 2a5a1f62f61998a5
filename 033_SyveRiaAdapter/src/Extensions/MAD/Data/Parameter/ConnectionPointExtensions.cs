using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

using MathNet.Spatial.Euclidean;

using RadiatorConnections.BL.Models;

namespace SyveRia.Adapter.Extensions.MAD.Data.Parameter;

public static class ConnectionPointExtensions
{
    /// <summary>
    /// Position, direction and pipe size (the larger of the two size values) of a radiator connection; a missing point
    /// gives null, and a connection without a direction points up.
    /// </summary>
    public static RadiatorConnection ToLegacyConnection(this IConnectionPoint connectionPoint)
    {
        if (connectionPoint is null)
        {
            return null;
        }

        var direction = new Vector3D(connectionPoint.Direction.X, connectionPoint.Direction.Y, connectionPoint.Direction.Z);
        return new RadiatorConnection
        {
            Position = connectionPoint.Position.ToPoint3D(),
            Direction = direction.Length > 0 ? direction.Normalize() : UnitVector3D.ZAxis,
            Size = connectionPoint.Size is null ? 0 : Math.Max(connectionPoint.Size.X, connectionPoint.Size.Y)
        };
    }
}
