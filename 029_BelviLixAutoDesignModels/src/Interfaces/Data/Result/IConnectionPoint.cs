/*
 * A route point tagged with a supply, return or other connection type.
 */
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IConnectionPoint : IRoutePoint
    {
        ConnectionType Type { get; }
    }
}
