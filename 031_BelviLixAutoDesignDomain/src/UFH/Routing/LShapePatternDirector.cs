/*
 * Collects the geometry of one L-shaped routing pattern into a single Pattern object: filled-area
 * points, obstacle points and route sections are appended in call order, without clearing or
 * deduplication. Route constraints are built once from the options at construction.
 */
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using System.Collections.Generic;
using BelviLix.AutoDesign.AppInterfaces.UFH;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class LShapePatternDirector : IPatternDirector
    {
        public Pattern Pattern { get; private set; }
        public PatternRouteConstrains PatternRouteConstrains { get; }

        /// <summary>
        /// The Pattern starts empty, so every later update call adds to the lists of this same
        /// instance.
        /// </summary>
        public LShapePatternDirector(PatternOptions options)
        {
            Pattern = new Pattern();
            PatternRouteConstrains = new PatternRouteConstrains(options);
        }

        public void UpdateFilledBoundary(List<Vector3> boundaryPoints)
        {
            Pattern.FilledArea.AddRange(boundaryPoints);
        }

        public void UpdateObstacleBoundary(List<Vector3> obstaclePoints)
        {
            Pattern.CollisionArea.AddRange(obstaclePoints);
        }

        /// <summary>
        /// Each call appends its points after earlier sections, so the route's point order follows
        /// the order of calls.
        /// </summary>
        public void AddNewPatternSection(List<Vector3> patternPoints)
        {
            Pattern.Route.AddRange(patternPoints);
        }
    }
}
