using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    /// <summary>
    /// Accumulates one spiral layout: route sections, covered floor and obstacle outlines each grow
    /// by appending, and nothing here removes or reorders points.
    /// </summary>
    public class SpiralPatternDirector : IPatternDirector
    {
        public Pattern Pattern { get; private set; }

        /// <summary>
        /// Built once from the options; later changes to the pattern leave these constraints
        /// untouched.
        /// </summary>
        public PatternRouteConstrains PatternRouteConstrains { get; }

        public SpiralPatternDirector(PatternOptions options)
        {
            Pattern = new Pattern();

            // Initialize the pattern route constraints with the provided options
            PatternRouteConstrains = new PatternRouteConstrains(options);
        }

        public void UpdateFilledBoundary(List<Vector3> boundaryPoints)
        {
            // Add the provided boundary points to the pattern's filled area
            Pattern.FilledArea.AddRange(boundaryPoints);
        }

        /// <summary>
        /// Sections join in call order, so callers must add them in the order the pipe runs.
        /// </summary>
        public void AddNewPatternSection(List<Vector3> patternPoints)
        {
            // Add the provided pattern points to the existing route
            Pattern.Route.AddRange(patternPoints);
        }

        public void UpdateObstacleBoundary(List<Vector3> obstaclePoints)
        {
            // Add the provided obstacle points to the pattern's collision area
            Pattern.CollisionArea.AddRange(obstaclePoints);
        }
    }
}
