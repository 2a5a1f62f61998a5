/*
 * Builds corner lists for a SimulationBlock. The two pattern methods pre-size a new list to the
 * area's count and have TransformToWorldCoords fill it with the pattern's filled or collision area
 * in world coordinates. ExtractBlockPoints gives the block's rectangle in its own coordinates.
 */
using BelviLix.AutoDesign.Math.Models;
using System.Collections.Generic;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions
{
    public static class SimulationBlockExtensions
    {
        public static List<Vector3> PatternFilledAreaAsWorldCoords(this SimulationBlock simBlock)
        {
            var filledArea = new List<Vector3>() { Capacity = simBlock.Pattern.FilledArea.Count };
            simBlock.TransformToWorldCoords(simBlock.Pattern.FilledArea, filledArea);
            return filledArea;
        }

        public static List<Vector3> PatternCollisionAreaAsWorldCoords(this SimulationBlock simBlock)
        {
            var collisionArea = new List<Vector3>() { Capacity = simBlock.Pattern.CollisionArea.Count };
            simBlock.TransformToWorldCoords(simBlock.Pattern.CollisionArea, collisionArea);
            return collisionArea;
        }

        /// <summary>
        /// Size (2, 3) gives (0,0), (2,0), (2,3) and (0,3), all at Z 0. Unlike the two methods
        /// above, no transformation is applied.
        /// </summary>
        public static List<Vector3> ExtractBlockPoints(this SimulationBlock simBlock)
        {
            var p1 = new Vector3(0, 0, 0);
            var p2 = new Vector3(simBlock.Size.X, 0, 0);
            var p3 = new Vector3(simBlock.Size.X, simBlock.Size.Y, 0);
            var p4 = new Vector3(0, simBlock.Size.Y, 0);

            return new List<Vector3>() {p1, p2, p3, p4};
        }
    }
}
