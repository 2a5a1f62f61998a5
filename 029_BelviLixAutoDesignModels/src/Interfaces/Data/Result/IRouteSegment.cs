/*
 * A piece of a route from one route point to another, with its length.
 */
namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IRouteSegment
    {
        IRoutePoint Start { get; }

        IRoutePoint End { get; }

        double Length { get; }
    }
}
