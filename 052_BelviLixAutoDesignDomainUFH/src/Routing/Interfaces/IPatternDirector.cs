using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces
{
    /// <summary>
    /// Collects the pattern a generator builds: route sections, filled area and obstacle outline,
    /// within the constraints of the block.
    /// </summary>
    public interface IPatternDirector
    {
        Pattern Pattern { get; }
        PatternRouteConstrains PatternRouteConstrains { get; }
        void UpdateFilledBoundary(List<Vector3> boundaryPoints);
        void UpdateObstacleBoundary(List<Vector3> obstaclePoints);
        void AddNewPatternSection(List<Vector3> patternPoints);
    }
}
