/*
 * Owns the Pattern and route constraints that a row generator works on. Each update method appends
 * to Route, FilledArea or CollisionArea, so points accumulate across sections and nothing here
 * removes them.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class RowPatternDirector : IPatternDirector
    {
        public Pattern Pattern { get; private set; }

        public PatternRouteConstrains PatternRouteConstrains { get; }

        /// <summary>
        /// The pattern and constraints both start empty, and the constraints keep the options
        /// passed in.
        /// </summary>
        public RowPatternDirector(PatternOptions options)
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

        public void AddNewPatternSection(List<Vector3> patternPoints)
        {
            Pattern.Route.AddRange(patternPoints);
        }
    }
}
