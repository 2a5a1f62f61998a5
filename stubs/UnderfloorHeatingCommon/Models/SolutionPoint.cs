// Stand-in for the legacy engines' UnderfloorHeating.Common (not in the repo): a point of a routed solution.
using MathNet.Spatial.Euclidean;

namespace UnderfloorHeating.Common.Models
{
    public class SolutionPoint
    {
        public SolutionPoint(Point2D point2D)
        {
            Point2D = point2D;
        }

        public Point2D Point2D { get; }
    }
}
