using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions;

public static class SimulationBlockExtensions
{
    /// <summary>
    /// The filled area of the space's pattern converted to the world coord. system
    /// </summary>
    /// <param name="simBlock"></param>
    /// <returns></returns>
    public static List<Vector3> PatternFilledAreaAsWorldCoords(this SimulationBlock simBlock)
    {
        var patternAreaPoints = new List<Vector3>();
        // Capacity is only preallocated; the transformer fills the list, and the list's order
        // follows the source points.
        patternAreaPoints.Capacity = simBlock.Pattern.FilledArea.Count;
        simBlock.TransformToWorldCoords(simBlock.Pattern.FilledArea, patternAreaPoints);
        return patternAreaPoints;
    }

    /// <summary>
    /// The collision area of the space's pattern converted to the world coord. system
    /// </summary>
    /// <param name="simBlock"></param>
    /// <returns></returns>
    public static List<Vector3> PatternCollisionAreaAsWorldCoords(this SimulationBlock simBlock)
    {
        var patternAreaPoints = new List<Vector3>();
        patternAreaPoints.Capacity = simBlock.Pattern.CollisionArea.Count;
        simBlock.TransformToWorldCoords(simBlock.Pattern.CollisionArea, patternAreaPoints);
        return patternAreaPoints;
    }

    /// <summary>
    /// The block's rectangle corners in local coordinates, counter-clockwise from the origin; e.g.
    /// Size (4,2) gives (0,0),(4,0),(4,2),(0,2).
    /// </summary>
    public static List<Vector3> ExtractBlockPoints(this SimulationBlock simBlock)
    {
        var pt1 = new Vector3(0, 0, 0);
        var pt2 = new Vector3(simBlock.Size.X, 0, 0);
        var pt3 = new Vector3(simBlock.Size.X, simBlock.Size.Y, 0);
        var pt4 = new Vector3(0, simBlock.Size.Y, 0);

        return new List<Vector3>() { pt1, pt2, pt3, pt4 };
    }
}
