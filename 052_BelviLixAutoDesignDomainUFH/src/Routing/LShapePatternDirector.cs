/*
 * Builds one routing pattern by appending points to a single Pattern: boundary points go to its
 * filled area, obstacle points to its collision area and section points to its route, while route
 * constraints come from the options.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing;

public class LShapePatternDirector : IPatternDirector
{
    public Pattern Pattern { get; private set; }
    public PatternRouteConstrains PatternRouteConstrains { get; }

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
    /// Sections are appended after earlier ones and nothing here clears them, so the route keeps
    /// the order of calls.
    /// </summary>
    public void AddNewPatternSection(List<Vector3> patternPoints)
    {
        Pattern.Route.AddRange(patternPoints);
    }
}
