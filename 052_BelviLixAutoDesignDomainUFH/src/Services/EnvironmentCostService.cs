/*
 * Scores a candidate underfloor-heating layout held in an Environment by turning its room,
 * simulation block tree, obstacles and final route into penalty terms. CalculateStateCost is the
 * entry point. For spiral patterns it runs only the spiral scorer; otherwise it runs the
 * area-fill, direction, cold-area, connection-point, gap, gradient, collision and edge/angle
 * scorers in turn. Each scorer returns tuples of (cost type, weight, value), where the weight is
 * usually GetK for that type times the step multiplier and the value is a dimensionless penalty
 * times that weight. CalculateStateCost then merges the tuples per cost type, averaging the
 * weights and summing the values. Some terms are evaluated only at the final control step, and one
 * area-fill variant writes Environment.IsSolutionValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Engine.Shared;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Services
{
    using Math = System.Math;

    /// <summary>
    /// Holds one Environment and one ActionType and has no other mutable state. Every score
    /// therefore depends only on what the environment returns at the moment a method runs, so the
    /// environment must already hold the route, blocks and room for the state being scored.
    /// </summary>
    public class EnvironmentCostService
    {
        /// <summary>
        /// The action type is read only by GetMultiplier. The environment is read by every scorer
        /// and is written back only through IsSolutionValid in CalculateAreaFillCosts2.
        /// </summary>
        public EnvironmentCostService(Environment env, ActionType at)
        {
            actionType = at;
            Environment = env;
        }

        public Environment Environment { get; }

        private ActionType actionType;

        /// <summary>
        /// Charges only when the cold area is being shrunk far enough to lose at least one whole
        /// row at the denser fill spacing. Row counts use integer truncation. Example: ColdAreaSize
        /// 1000, spacing 150 gives 6 rows; addedColdAreaSize -200 leaves 800/150 = 5 rows, so a row
        /// is lost and the cost applies, while -50 leaves 950/150 = 6 rows and costs nothing.
        /// </summary>
        private (UnderFloorHeatingCosts costType, float multiplier, float value) CalculateColdAreaReductionCost(float multiplier)
        {
            // The step multiplier is folded into k here, so the tuple's weight is already the
            // scaled K and the value is a fraction of it.
            float k = multiplier * GetK(UnderFloorHeatingCosts.ColdAreaReduction);

            // A zero or positive addedColdAreaSize never costs anything; only a reduction is
            // penalised.
            if (Environment.addedColdAreaSize < 0)
            {
                Space room = Environment.GetRoom();

                // The number of fill rows in cold area with target spacing
                int previousFillNumber = (int)(room.ColdAreaSize / room.TargetDenserFillSpacing);

                // The number of fill rows in cold area with added size
                int currentFillNumber = (int)((room.ColdAreaSize + Environment.addedColdAreaSize) / room.TargetDenserFillSpacing);

                // A strict comparison: shrinking within the same row count is free even when the
                // shrink is large relative to the row spacing.
                if (previousFillNumber > currentFillNumber)
                {
                    // The ratio is taken against the unshrunk cold area and squared below, so
                    // small reductions cost little. With the example above, ratio = 200/1000 = 0.2
                    // and value = 0.04 * k; at multiplier 0.5, k is 50000, giving 2000.
                    float increaseRatio = Math.Abs(Environment.addedColdAreaSize) / Environment.GetRoom().ColdAreaSize;

                    return (UnderFloorHeatingCosts.ColdAreaReduction, k, k * increaseRatio * increaseRatio);
                }
                else
                {
                    return (UnderFloorHeatingCosts.ColdAreaReduction, k, 0);
                }
            }
            else
            {
                return (UnderFloorHeatingCosts.ColdAreaReduction, k, 0);
            }
        }

        /// <summary>
        /// Walks the final UFH route vertex by vertex. It emits one SmallestEdge entry per short
        /// direction-changing segment and one BadAngle entry per badly shaped corner.
        /// CalculateStateCost sums these entries, so the total grows with the number of flagged
        /// spots rather than saturating at one K.
        /// </summary>
        private List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateSmallestEdgeAndAngleCosts(float multiplier)
        {
            // Both weights already include the step multiplier. Every entry added below is a flat
            // 1 × weight, with no grading by how short or how sharp.
            float smallestEdgeK = multiplier * GetK(UnderFloorHeatingCosts.SmallestEdge);
            float smallestAngleK = multiplier * GetK(UnderFloorHeatingCosts.BadAngle);

            // Spacing to calculate smallest edge
            double MinDistance = 40;

            // Initialize smallest edge distance to max double value
            double SmallestEdgeDistance = double.MaxValue;

            // Edge length threshold for the smallest edge cost
            double cost = MinDistance;

            // Collects one tuple per flagged segment or corner. The list is returned as is and
            // merged by cost type in the caller.
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();

            // Retrieve final UFH route
            List<Vector3> route = Environment.FinalUFHRoute;

            // If route has less than 3 points, return full costs
            if (route.Count < 3)
            {
                // Each entry here has the same size as a single flagged edge or corner in the
                // loop, so a route this short scores like a route with exactly one of each defect.
                costs.Add((UnderFloorHeatingCosts.SmallestEdge, smallestEdgeK, 1 * smallestEdgeK));
                costs.Add((UnderFloorHeatingCosts.BadAngle, smallestAngleK, 1 * smallestAngleK));
            }
            else
            {
                // Initialize the first point of the route
                Vector3 firstPoint = route[0];

                // Initialize the second point of the route
                Vector3 secondPoint = route[1];

                // Calculate the prvious segment vector of the first and second points
                Vector3 previousDirectionNormalized = secondPoint - firstPoint;

                // Normalize the direction vector
                previousDirectionNormalized.Normalize();

                // Initialize the current point
                Vector3 currentPoint = new Vector3();

                // Iterate through the route points starting from the third point
                for (int i = 2; i < route.Count; i++)
                {
                    // Get the current point
                    currentPoint = route[i];

                    // Calculate the distance between the current point and the previous point
                    double distance = (currentPoint - secondPoint).Norm();

                    // If the distance is smaller than SmallestEdgeDistance, update SmallestEdgeDistance
                    if (distance < SmallestEdgeDistance)
                    {
                        SmallestEdgeDistance = distance;
                    }

                    // Calculate the current segment vector
                    Vector3 currentDirection = currentPoint - secondPoint;

                    // Normalize the current segment vector
                    currentDirection.Normalize();

                    // Check if the current segment vector and the previous segment vector are not approximately equal
                    bool notApproximatelyEqual = Math.Abs(Math.Abs(currentDirection.DotProduct(previousDirectionNormalized)) - 1) > 0.001;

                    // Reversing the previous direction makes this the interior angle at the shared
                    // vertex: a straight continuation gives 180 degrees and a full reversal gives
                    // 0. Example: previous (1,0) and current (0,1) compare (-1,0) with (0,1),
                    // giving 90 degrees, which is neither too sharp nor too flat.
                    double angleBetween = (previousDirectionNormalized * -1).AngleTo(currentDirection);

                    // Only segments from route[1] onward are measured; the first segment just
                    // seeds the direction. A short segment is charged only when its direction
                    // differs from the previous one, meaning the absolute dot product is more than
                    // 0.001 away from 1. Collinear splits of a straight run and exact reversals
                    // are therefore free here, whatever their length. The threshold is the 40-unit
                    // MinDistance held in cost.
                    if (notApproximatelyEqual && distance < cost)
                    {
                        costs.Add((UnderFloorHeatingCosts.SmallestEdge, smallestEdgeK, 1 * smallestEdgeK));
                    }

                    // AngleTo works in radians; this converts to degrees so the thresholds below
                    // read in degrees.
                    double angleInDegrees = Math.Abs(angleBetween) * 180 / Math.PI;

                    // Check for bad angles
                    if (angleInDegrees < 20 || (angleInDegrees > 175 && angleInDegrees < 179.9))
                    {
                        // Flags corners under 20 degrees, where the route nearly doubles back, and
                        // near-straight bends between 175 and 179.9 degrees. Bends within 0.1
                        // degree of straight are accepted. Example: 177 degrees is charged, 179.95
                        // and 90 are not.
                        costs.Add((UnderFloorHeatingCosts.BadAngle, smallestAngleK, 1 * smallestAngleK));
                    }

                    // Update the second point
                    secondPoint = currentPoint;

                    // Update the previous segment vector
                    previousDirectionNormalized = currentDirection;
                }
            }

            // When the route has three or more points and nothing is flagged, the list is empty.
            // The merged result then has no SmallestEdge or BadAngle entries at all, rather than
            // zero-valued ones.
            return costs;
        }

        /// <summary>
        /// Main entry point: builds every penalty tuple for the current state and merges them per
        /// cost type. The step is forwarded to scorers that behave differently at the final control
        /// step (Environment.MaxControlSteps - 1).
        /// </summary>
        public List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateStateCost(int step)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();

            // One multiplier is shared by every scorer in this call, so the relative weights come
            // only from GetK.
            float multiplier = GetMultiplier(step);
            OptimalTree simTree = Environment.GetSimulationBlockTree();
            var colds = Environment.GetRoom().GetWorldColdWallCornersList().Count;

            // Spiral patterns are scored only on path-to-cold-area and cold-area fill. Direction,
            // gap, gradient, collision and edge/angle penalties are not produced for them.
            if (Environment.GetRoom().TargetRoutingPattern == PatternType.SpiralCW ||
                Environment.GetRoom().TargetRoutingPattern == PatternType.SpiralCounterCW)
            {
                var targetType = Environment.GetRoom().TargetRoutingPattern;
                costs.AddRange(CalculateSpiralCost(multiplier));
            }
            else
            {
                // The area-fill scorer is called once, before the per-block loop, and does not
                // depend on any single block.
                costs.AddRange(CalculateAreaFillCosts(step, multiplier));

                for (int i = 0; i < simTree.GetNodeCount(); i++)
                {
                    SimulationBlock node = simTree.GetNodeFrom(i);
                    // Disabled blocks and blocks without a valid boundary contribute neither a
                    // direction term nor the cold-area terms.
                    if (node != null && node.FlagEnable && node.FlagValidBoundary)
                    {
                        // A Direction entry is produced per qualifying block, so several blocks
                        // add several Direction values together after grouping.
                        costs.Add(CalculateDirectionCost(node, multiplier));

                        // The cold-area scorer does not look at the current node. It is added once
                        // per qualifying block, so with N such blocks its PathToColdArea and
                        // DistanceToColdWallCorner entries appear N times and are summed by the
                        // grouping below.
                        costs.AddRange(CalculateColdAreaCosts(step, multiplier));
                    }
                }

                // The connection-point penalty is evaluated only for rooms with exactly one cold
                // wall.
                if (Environment.GetRoom().ColdWallList.Count == 1)
                {
                    costs.AddRange(CalculateConnectionPointCosts(step, multiplier));
                }

                costs.AddRange(CalculateDistanceBetweenSpacesCosts(step, multiplier));

                costs.Add(CalculateGradientCost(step, multiplier));
                costs.AddRange(CalculateCollisionCosts(step, multiplier));

                costs.AddRange(CalculateSmallestEdgeAndAngleCosts(multiplier));
            }

            // Merges tuples of the same cost type: weights are averaged and values summed.
            // Example: two SmallestEdge entries of (5000, 5000) become (SmallestEdge, 5000,
            // 10000). A cost type no scorer emitted is simply absent from the result.
            return costs.GroupBy(item => item.costType)
                        .Select(group => (group.Key, group.Average(item => item.multiplier), group.Sum(item => item.value)))
                        .ToList();
        }

        /// <summary>
        /// Scores how far apart the routes of the first two simulation blocks are near the second
        /// block's connection point, aiming for one TargetFillSpacing. Unlike most scorers, it
        /// applies no step multiplier to its weight.
        /// </summary>
        public List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateConnectionPointCosts(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();
            // The first two nodes in the order GetAllNodes returns are treated as the two blocks
            // being joined; any further nodes are ignored.
            List<SimulationBlock> cNodeColdArea = Environment.GetSimulationBlockTree().GetAllNodes().ToList();
            // The raw K is used. The multiplier parameter is not applied anywhere in this method,
            // so this term is not halved like the others.
            float costK = GetK(UnderFloorHeatingCosts.ConnectionPointWall);

            if (cNodeColdArea.Count > 1)
            {
                Space room = Environment.GetRoom();
                new PolyLine3(room.GetWorldPoints().DistinctPoints().ToList(), true);

                // Get second wall start point
                Vector3 secondWallStartPoint = cNodeColdArea[1].ConnectionPointPosition;

                // Calculate minimum distance between second wall start point and pattern of first block
                double minDistance = double.MaxValue;
                // Finds the point of block 0's route closest to block 1's connection point. If
                // block 0 has no route points, the default vector is kept.
                Vector3 firstWallPoint = new Vector3();
                foreach (Vector3 t in cNodeColdArea[0].GetWorldPatternRoutes())
                {
                    double distance = t.DistanceTo(secondWallStartPoint);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        firstWallPoint = t;
                    }
                }

                // Calculate minimum distance between second wall start point and pattern of second block
                double minDistance2 = double.MaxValue;
                // The same nearest-point search, against block 1's own route. Together the two
                // points mark where the two patterns come closest around the connection.
                Vector3 secondWallPoint = new Vector3();
                foreach (Vector3 t in cNodeColdArea[1].GetWorldPatternRoutes())
                {
                    double distance = t.DistanceTo(secondWallStartPoint);
                    if (distance < minDistance2)
                    {
                        minDistance2 = distance;
                        secondWallPoint = t;
                    }
                }

                // The gap being scored: ideally equal to TargetFillSpacing, so the two patterns
                // sit one fill row apart.
                double minPointDistance = secondWallPoint.DistanceTo(firstWallPoint);

                Vector3 size = room.GetBoundaryRectSize();
                // Upper bound for the penalty: the room's larger bounding dimension measured in
                // fill spacings, minus one. Example: a room of 4000 at spacing 100 gives 39.
                float maxSize = Math.Abs(((float)Math.Max(size.X, size.Y) / room.TargetFillSpacing) - 1);

                // Square root of the relative deviation from one spacing. Example: spacing 100 and
                // gap 300 give sqrt(|3 - 1|) ≈ 1.414; a gap of 150 gives sqrt(0.5) ≈ 0.707.
                float connectionPointCost =
                    (float)Math.Sqrt(
                        Math.Abs((float)minPointDistance / room.TargetFillSpacing - 1));

                // Gaps within 1 unit of the target spacing count as exact and cost nothing.
                if (Math.Abs(minPointDistance - room.TargetFillSpacing) < 1)
                {
                    connectionPointCost = 0;
                }

                // Keeps the weighted value at or below 10000. With costK at 10000 this caps
                // connectionPointCost at 1, so the 1.414 example becomes 1.
                if (costK * connectionPointCost > 10000)
                {
                    connectionPointCost = 10000 / costK;
                }

                // The smaller of the capped cost and maxSize is used, so very small rooms can
                // lower the penalty further.
                if (connectionPointCost > maxSize)
                {
                    costs.Add((UnderFloorHeatingCosts.ConnectionPointWall, costK, costK * maxSize));
                }
                else
                {
                    costs.Add((UnderFloorHeatingCosts.ConnectionPointWall, costK, costK * connectionPointCost));
                }

            }
            else
            {
                // With at most one block there is nothing to connect, so the worst case is
                // charged: the larger room dimension in spacings. Example: 4000/100 = 40, giving a
                // value of 400000 at costK 10000.
                Space room = Environment.GetRoom();
                Vector3 size = room.GetBoundaryRectSize();

                float maxSize = (float)Math.Max(size.X, size.Y) / room.TargetFillSpacing;

                costs.Add((UnderFloorHeatingCosts.ConnectionPointWall, costK, costK * maxSize));
            }

            return costs;
        }


        /// <summary>
        /// Always returns zero and reads no state.
        /// </summary>
        public float CalculateControlCost()
        {
            float cost = 0;
            return cost;
        }

        /// <summary>
        /// Scores, at the final control step only, how the finished route reaches the cold wall
        /// corners. It handles rooms with two or three world corners and produces nothing for other
        /// corner counts or earlier steps.
        /// </summary>
        private List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateColdAreaCosts(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();
            Space room = Environment.GetRoom();

            float pathToColdAreaK = GetK(UnderFloorHeatingCosts.PathToColdArea);
            float distanceToColdWallCornerK = GetK(UnderFloorHeatingCosts.DistanceToColdWallCorner);

            // This count is not used later in this method.
            var colds = room.GetWorldColdWallCornersList().Count;

            if (room.GetWorldCornersList().Count > 0)
            {
                // Intermediate steps yield an empty list, so these terms appear only when the last
                // step is scored.
                if (step == Environment.MaxControlSteps - 1)
                {
                    // A route of three points or fewer is treated as unusable and gets a full
                    // PathToColdArea penalty in the else branch.
                    if (Environment.FinalUFHRoute.Count > 3)
                    {
                        List<Vector3> colSpace = room.GetWorldCornersList();
                        if (colSpace.Count == 2)
                        {
                            // The helper returns the route's distance to the cold corner
                            // (distance), a reference distance (colDistance) and a separating
                            // distance (dist). Only these three fields are used here.
                            var colValues = Environment.getDistanceToColdWallCorner(Environment.FinalUFHRoute, false, colSpace);
                            double distance = colValues.distance;
                            double colDistance = colValues.colDistance;
                            double dist = colValues.dist;
                            bool coldFirst = Environment.entryPointIsInColdArea();
                            // Relative mismatch between the two distances; the 0.0001 avoids
                            // dividing by zero. Example: distance 1500 and colDistance 1000 give
                            // |1.5 - 1| = 0.5, squared to 0.25. With K 10000 and multiplier 0.5
                            // the value is 1250.
                            float cost = Math.Abs((float)(distance / (colDistance + 0.0001f)) - 1);
                            float colDistanceCost = cost * cost;
                            // When the route's entry point already lies in the cold area, the
                            // approach penalty is waived entirely.
                            if (coldFirst)
                            {
                                colDistanceCost = 0;
                            }
                            costs.Add((UnderFloorHeatingCosts.PathToColdArea, pathToColdAreaK * multiplier, colDistanceCost * pathToColdAreaK * multiplier));

                            // In the two-corner case this is linear in the separating distance,
                            // measured in units of two fill spacings. Example: dist 200 at spacing
                            // 100 gives 1.0, or 500 at K 1000 and multiplier 0.5.
                            float separatingCost = Math.Abs((float)dist / (2 * room.TargetFillSpacing));
                            costs.Add((UnderFloorHeatingCosts.DistanceToColdWallCorner, distanceToColdWallCornerK * multiplier, separatingCost * distanceToColdWallCornerK * multiplier));
                        }
                        else if (colSpace.Count == 3)
                        {
                            // Starts by assuming the route aims at corner 0; corner 2 replaces it
                            // if the route lines up with it better.
                            List<Vector3> wall1 = new List<Vector3> { colSpace[0] };
                            List<Vector3> wall2 = new List<Vector3> { colSpace[2] };

                            // Drops the first and last route points so the alignment test below
                            // ignores the route's end legs.
                            PolyLine3 UFHRoute = new PolyLine3(Environment.FinalUFHRoute.GetRange(1, Environment.FinalUFHRoute.Count - 2), false);

                            var dist1 = Environment.CalculatePathDistance(colSpace[0], UFHRoute);
                            double dist1align = dist1.align;
                            var dist2 = Environment.CalculatePathDistance(colSpace[2], UFHRoute);
                            double dist2align = dist2.align;

                            // Whichever of corner 0 or corner 2 has the smaller align value is
                            // used for the distance comparison; a tie keeps corner 0.
                            if (dist2align < dist1align)
                            {
                                wall1 = wall2;
                            }

                            var colValues = Environment.getDistanceToColdWallCorner(Environment.FinalUFHRoute, false, wall1);
                            double distance = colValues.distance;
                            double colDistance = colValues.colDistance;
                            double dist = colValues.dist;
                            bool coldFirst = Environment.entryPointIsInColdArea();
                            float cost = Math.Abs((float)(distance / (colDistance + 0.0001f)) - 1);
                            float colDistanceCost = cost * cost;
                            if (coldFirst)
                            {
                                colDistanceCost = 0;
                            }
                            costs.Add((UnderFloorHeatingCosts.PathToColdArea, pathToColdAreaK * multiplier, colDistanceCost * pathToColdAreaK * multiplier));

                            // Unlike the two-corner branch, the separating term here is squared:
                            // dist 200 at spacing 100 gives 1.0, while dist 300 gives 2.25.
                            float separatingCost = (float)dist / (2 * room.TargetFillSpacing);
                            colDistanceCost = (separatingCost) * (separatingCost);
                            costs.Add((UnderFloorHeatingCosts.DistanceToColdWallCorner, distanceToColdWallCornerK * multiplier, colDistanceCost * distanceToColdWallCornerK * multiplier));
                        }
                    }
                    else
                    {
                        // A short route gets only the PathToColdArea penalty at full weight; the
                        // other cold-area terms are not emitted.
                        float cost = 1.0f;
                        costs.Add((UnderFloorHeatingCosts.PathToColdArea, pathToColdAreaK * multiplier, cost * pathToColdAreaK * multiplier));
                    }

                }
            }

            return costs;
        }

        /// <summary>
        /// Variant of the cold-area scorer that adds a FollowShortestPath term. That term compares
        /// the route's alignment distance with the shortest alignment path reported by the
        /// environment. Gating, step and corner-count rules are the same as in
        /// CalculateColdAreaCosts.
        /// </summary>
        private List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateColdAreaCosts2(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();
            Space room = Environment.GetRoom();

            float pathToColdAreaK = GetK(UnderFloorHeatingCosts.PathToColdArea);
            float followShortestPathK = GetK(UnderFloorHeatingCosts.FollowShortestPath);
            float distanceToColdWallCornerK = GetK(UnderFloorHeatingCosts.DistanceToColdWallCorner);

            var colds = room.GetWorldColdWallCornersList().Count;

            if (room.GetWorldCornersList().Count > 0)
            {
                if (step == Environment.MaxControlSteps - 1)
                {
                    if (Environment.FinalUFHRoute.Count > 3)
                    {
                        List<Vector3> colSpace = room.GetWorldCornersList();
                        if (colSpace.Count == 2)
                        {
                            var colValues = Environment.getDistanceToColdWallCorner(Environment.FinalUFHRoute, false, colSpace);
                            double distance = colValues.distance;
                            double colDistance = colValues.colDistance;
                            double separatingDist = colValues.dist;
                            // alignDist and alignDistPath come from the same helper call as the
                            // distances above; their ratio drives the FollowShortestPath term.
                            double alignDist = colValues.alignDist;
                            double alignPathDist = colValues.alignDistPath;
                            bool coldFirst = Environment.entryPointIsInColdArea();
                            float cost = Math.Abs((float)(distance / (colDistance + 0.0001f)) - 1);
                            float colDistanceCost = cost * cost;
                            if (coldFirst)
                            {
                                colDistanceCost = 0;
                            }
                            costs.Add((UnderFloorHeatingCosts.PathToColdArea, pathToColdAreaK * multiplier, colDistanceCost * pathToColdAreaK * multiplier));

                            // In the two-corner case the shortest-path term is skipped entirely
                            // while the reference path is at or below FollowShortestPathThreshold
                            // (100). Short reference paths therefore never cost anything.
                            if (alignPathDist > FollowShortestPathThreshold)
                            {
                                // This is not wrapped in Math.Abs, but it is squared next, so
                                // overshoot and undershoot cost the same. Example: alignDist 300
                                // and alignDistPath 200 give 0.5, then 0.25; at K 50000 and
                                // multiplier 0.5 the value is 6250.
                                float alignDistanceDiffCost = (float)(alignDist / (alignPathDist + 0.0001f)) - 1;
                                colDistanceCost = alignDistanceDiffCost * alignDistanceDiffCost;
                                // Also waived when the route starts in the cold area, or when the
                                // reference path is essentially zero, where the ratio would
                                // explode.
                                if (coldFirst || alignPathDist < 0.001)
                                {
                                    colDistanceCost = 0;
                                }
                                costs.Add((UnderFloorHeatingCosts.FollowShortestPath, followShortestPathK * multiplier,
                                    colDistanceCost * followShortestPathK * multiplier));
                            }

                            // Squared separating term: dist 200 at spacing 100 gives (1.0)^2 = 1.
                            float separatingCost = (float)separatingDist / (2 * room.TargetFillSpacing);
                            colDistanceCost = (separatingCost) * (separatingCost);
                            costs.Add((UnderFloorHeatingCosts.DistanceToColdWallCorner, distanceToColdWallCornerK * multiplier,
                                colDistanceCost * distanceToColdWallCornerK * multiplier));
                        }
                        else if (colSpace.Count == 3)
                        {
                            List<Vector3> wall1 = new List<Vector3> { colSpace[0] };
                            List<Vector3> wall2 = new List<Vector3> { colSpace[2] };

                            PolyLine3 UFHRoute = new PolyLine3(Environment.FinalUFHRoute.GetRange(1, Environment.FinalUFHRoute.Count - 2), false);

                            var dist1 = Environment.CalculatePathDistance(colSpace[0], UFHRoute);
                            double dist1align = dist1.align;
                            var dist2 = Environment.CalculatePathDistance(colSpace[2], UFHRoute);
                            double dist2align = dist2.align;

                            if (dist2align < dist1align)
                            {
                                wall1 = wall2;
                            }

                            var colValues = Environment.getDistanceToColdWallCorner(Environment.FinalUFHRoute, false, wall1);
                            double distance = colValues.distance;
                            double colDistance = colValues.colDistance;
                            double separatingDist = colValues.dist;
                            double alignDist = colValues.alignDist;
                            double alignPathDist = colValues.alignDistPath;
                            bool coldFirst = Environment.entryPointIsInColdArea();
                            float cost = Math.Abs((float)(distance / (colDistance + 0.0001f)) - 1);
                            float colDistanceCost = cost * cost;
                            if (coldFirst)
                            {
                                colDistanceCost = 0;
                            }
                            costs.Add((UnderFloorHeatingCosts.PathToColdArea, pathToColdAreaK * multiplier, colDistanceCost * pathToColdAreaK * multiplier));
                            // In the three-corner case the shortest-path term is always emitted,
                            // with no threshold check.
                            float alignDistanceDiffCost = (float)(alignDist / (alignPathDist + 0.0001f)) - 1;
                            colDistanceCost = alignDistanceDiffCost * alignDistanceDiffCost;
                            if (coldFirst || alignPathDist < 0.001)
                            {
                                colDistanceCost = 0;
                            }
                            costs.Add((UnderFloorHeatingCosts.FollowShortestPath, followShortestPathK * multiplier,
                                colDistanceCost * followShortestPathK * multiplier));


                            float separatingCost = (float)separatingDist / (2 * room.TargetFillSpacing);
                            colDistanceCost = (separatingCost) * (separatingCost);
                            costs.Add((UnderFloorHeatingCosts.DistanceToColdWallCorner, distanceToColdWallCornerK * multiplier, colDistanceCost * distanceToColdWallCornerK * multiplier));
                        }
                    }
                    else
                    {
                        // A route of three points or fewer gets all three cold-area terms at full
                        // weight.
                        float cost = 1.0f;
                        costs.Add((UnderFloorHeatingCosts.PathToColdArea, pathToColdAreaK * multiplier, cost * pathToColdAreaK * multiplier));
                        costs.Add((UnderFloorHeatingCosts.FollowShortestPath, followShortestPathK * multiplier, cost * followShortestPathK * multiplier));
                        costs.Add((UnderFloorHeatingCosts.DistanceToColdWallCorner, distanceToColdWallCornerK * multiplier, cost * distanceToColdWallCornerK * multiplier));
                    }

                }
            }

            return costs;
        }

        /// <summary>
        /// Area-based fill scorer. It measures how much of the room and of the cold strip the
        /// simulation blocks' filled rectangles leave uncovered, after removing obstacle areas. It
        /// also marks the solution invalid when coverage of the main area falls too low.
        /// </summary>
        private List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateAreaFillCosts2(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();
            Space room = Environment.GetRoom();

            float strictAreaFillK = GetK(UnderFloorHeatingCosts.AreaFillStrict);
            float coldAreaFillK = GetK(UnderFloorHeatingCosts.ColdAreaFill);

            // Areas are divided by 1,000,000 here and throughout this method, so every area below
            // is on the same scale. The 0.01 noise cutoffs further down apply on that scale.
            double spaceArea = room.Geometry.GetAreaSize() / 1000000;

            // Get obstacles
            List<Obstacle> obstacles = Environment.GetObstacles();

            // Get cold area points
            List<Vector3> coldAreaPoints = room.CalculateColdArea(Environment.addedColdAreaSize);

            // Get cold area points which are two rows of filling inside the wall
            float wallSubtract = 0;
            // With two cold walls, the inner cold polygon is shrunk by one denser spacing;
            // otherwise it matches the plain cold area.
            if (room.ColdWallList.Count == 2)
            {
                wallSubtract = room.TargetDenserFillSpacing;
            }

            // The inner cold polygon. Its area becomes areaOneLayerDenser, the target area for
            // denser-spaced cold blocks.
            List<Vector3> coldAreaPointsOneNovation = room.CalculateColdArea(Environment.addedColdAreaSize - wallSubtract);

            // cold area offset for calculating going out of cold area
            float oneInnovation = (float)room.TargetFillSpacing;
            // The cold polygon grown by one normal fill spacing. Its area is removed from the room
            // area to get the main region that normal-spaced blocks should cover.
            List<Vector3> coldAreaPointsOffsetByOneInnovation = room.CalculateColdArea(Environment.addedColdAreaSize + oneInnovation);

            float areaOneLayerDenser = 0;
            if (coldAreaPoints.Count > 0 && coldAreaPointsOneNovation.Count > 0)
            {
                // Left at zero when either polygon is empty, which later makes the ColdAreaFill
                // ratio zero.
                areaOneLayerDenser = (float)new PolygonGeometry(new Polygon(coldAreaPointsOneNovation)).GetAreaSize() / 1000000;
            }

            // Without a usable offset cold polygon, the whole room counts as the main region.
            double spaceAreaOneWallThick = spaceArea;

            if (coldAreaPoints.Count > 0 && coldAreaPointsOffsetByOneInnovation.Count > 0)
            {
                PolygonGeometry coldAreaBoundary = new PolygonGeometry(new Polygon(coldAreaPointsOffsetByOneInnovation));
                spaceAreaOneWallThick = spaceArea - (float)coldAreaBoundary.GetAreaSize() / 1000000;
            }

            PolygonGeometry coldAreaCleaned = null;
            if (coldAreaPoints.Count > 0)
            {
                // The cold polygon used for overlap tests with obstacles and blocks. It stays null
                // when no cold area exists, which disables every cold-specific branch below.
                coldAreaCleaned = new PolygonGeometry(new Polygon(coldAreaPoints));
            }

            // Obstacles are minused from gradient-allowed area.
            if (obstacles != null && obstacles.Any())
            {
                for (int i = 0; i < obstacles.Count; i++)
                {
                    // The obstacle's overlap with the room is removed from the total room area,
                    // which is the denominator of the cold-overflow ratio.
                    float areaOfIntersection = (float)Polygon.CalculateIntersectionArea(obstacles[i].GetWorldPolygon().GetPoints(), room.GetWorldPolygon().GetPoints()) / 1000000;
                    spaceArea -= areaOfIntersection;

                    if (coldAreaCleaned != null)
                    {
                        // The part of the obstacle inside the cold polygon is removed from the
                        // cold target. Only the remainder is charged against the main region, so
                        // an obstacle is not deducted from both areas for the same part.
                        float areaOfIntersection2 = (float)Polygon.CalculateIntersectionArea(obstacles[i].GetWorldPolygon().GetPoints(), coldAreaCleaned.Polygon.GetPoints()) / 1000000;

                        areaOfIntersection -= areaOfIntersection2;

                        areaOneLayerDenser -= areaOfIntersection2;
                    }
                    spaceAreaOneWallThick -= areaOfIntersection;
                }

                // Obstacles can remove more than was measured, so both targets are floored at
                // zero.
                if (spaceAreaOneWallThick < 0)
                {
                    spaceAreaOneWallThick = 0;
                }

                if (areaOneLayerDenser < 0)
                {
                    areaOneLayerDenser = 0;
                }
            }

            // Floating point white noise fix
            if (Math.Abs(spaceArea) < 0.01f)
            {
                // Near-zero areas are forced to exactly zero so the ratios below do not come from
                // tiny floating leftovers.
                spaceArea = 0;
            }

            if (Math.Abs(areaOneLayerDenser) < 0.01f)
            {
                areaOneLayerDenser = 0;
            }

            if (Math.Abs(spaceAreaOneWallThick) < 0.01f)
            {
                spaceAreaOneWallThick = 0;
            }

            // These remaining amounts start at the full targets and shrink as blocks claim area.
            // What is left at the end is the uncovered part.
            double remainingSpaceArea = spaceAreaOneWallThick;
            float remainingAreaOneLayerDenser = areaOneLayerDenser;
            // Accumulates block area that lies outside the cold polygon even though the block was
            // meant for the cold strip.
            float remainingColdAreaArea = 0;

            // Take each block
            OptimalTree simTree = Environment.GetSimulationBlockTree();
            for (int i = 0; i < simTree.GetNodeCount(); i++)
            {
                SimulationBlock cNode = simTree.GetNodeFrom(i);

                // Only enabled blocks with a valid boundary count toward coverage.
                if (cNode != null && cNode.FlagEnable && cNode.FlagValidBoundary)
                {
                    // At the final step, blocks whose connection point is invalid are ignored. At
                    // earlier steps every qualifying block counts, so incomplete layouts are not
                    // over-penalised mid-search.
                    if (cNode.ConnectionPoint.IsValid || step != Environment.MaxControlSteps - 1)
                    {
                        // Find overlapping area with cold area, if it is second sub space and target spacing was denser
                        double rectangleAreaTotal = Math.Abs(cNode.Pattern.GetFilledAreaSize() / 1000000);

                        // Cold-strip blocks are recognised as sub-space 1 filled at exactly the
                        // denser spacing. A sub-space 1 block at another spacing, or a sub-space 0
                        // block not at the target spacing, contributes nothing.
                        if (coldAreaCleaned != null &&
                            cNode.SubSpaceIndex == 1 &&
                            cNode.PatternOptions.FillSpacing == room.TargetDenserFillSpacing)
                        {
                            // Find overlapping area with cold area
                            float rectangleAreaOverlapCold = (float)(Polygon.CalculateIntersectionArea(
                                cNode.PatternFilledAreaAsWorldCoords(), coldAreaCleaned.Polygon.GetPoints()) / 1000000);

                            // The part of a cold block outside the cold polygon counts as
                            // overflow; a block fully inside adds none.
                            if (rectangleAreaTotal > rectangleAreaOverlapCold)
                            {
                                remainingColdAreaArea += (float)(rectangleAreaTotal - rectangleAreaOverlapCold);
                            }

                            // Covered cold area reduces the remaining denser target, floored at
                            // zero so over-coverage cannot produce a negative cost.
                            remainingAreaOneLayerDenser -= rectangleAreaOverlapCold;

                            if (remainingAreaOneLayerDenser < 0)
                            {
                                remainingAreaOneLayerDenser = 0;
                            }
                        }
                        else if (cNode.SubSpaceIndex == 0 && cNode.PatternOptions.FillSpacing == room.TargetFillSpacing)
                        {
                            // Subtract rectangular areas from gradient-allowed area
                            remainingSpaceArea -= rectangleAreaTotal;

                            if (remainingSpaceArea < 0)
                            {
                                remainingSpaceArea = 0;
                            }
                        }
                    }
                }
            }

            // Floating point white noise fix
            if (Math.Abs(remainingSpaceArea) < 0.01f)
            {
                remainingSpaceArea = 0;
            }

            if (Math.Abs(remainingAreaOneLayerDenser) < 0.01f)
            {
                remainingAreaOneLayerDenser = 0;
            }

            // Fraction of the main region left uncovered; the small epsilon prevents division by
            // zero. Example: target 20 and blocks covering 15 leave 5, so the ratio is 0.25.
            float remainingAreaCalculated = (float)(remainingSpaceArea / (spaceAreaOneWallThick + 0.00001f));
            // Cold-block overflow as a fraction of the whole room area, after obstacles.
            float remainingColdArea = (float)(remainingColdAreaArea / (spaceArea + 0.00001f));
            float oneLayerCoverage = (float)(remainingAreaOneLayerDenser / (areaOneLayerDenser + 0.00001f));
            // With 95% or more of the main region uncovered, the environment's IsSolutionValid
            // flag is cleared. This method never sets it back to true.
            if (remainingAreaCalculated >= 0.95f) // Less than expected area coverage means that obstacles reduced the amount of available routing area, and reduced space area is calculated at the beginning of cost calculation. For returning invalid costs, cut the point on 95%, or earlier. 
            {
                Environment.IsSolutionValid = false;
            }

            // AreaFillStrict combines the uncovered main fraction and the cold overflow fraction.
            // Example: 0.25 + 0.05 = 0.3, times 100000 and multiplier 0.5 gives 15000.
            float remainingCalculatedAreaCost = Math.Abs(remainingAreaCalculated) + Math.Abs(remainingColdArea);

            costs.Add((UnderFloorHeatingCosts.AreaFillStrict, strictAreaFillK * multiplier, remainingCalculatedAreaCost * strictAreaFillK * multiplier));

            // ColdAreaFill is the uncovered fraction of the denser cold target: 0 when fully
            // covered and near 1 when untouched.
            float remainingOneLayerDenserCost = Math.Abs(oneLayerCoverage);
            costs.Add((UnderFloorHeatingCosts.ColdAreaFill, coldAreaFillK * multiplier, remainingOneLayerDenserCost * coldAreaFillK * multiplier));

            return costs;
        }

        /// <summary>
        /// Boundary-sampling fill scorer used by CalculateStateCost. It places sample points along
        /// the room walls every half fill spacing and measures how close the final route passes to
        /// each one. A close route means well-covered edges. Points on the cold wall are scored
        /// separately as ColdAreaFill.
        /// </summary>
        private List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateAreaFillCosts(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();
            // Despite its name, this holds the AreaFillStrict weight, not a cost.
            float remainingAreaCost = GetK(UnderFloorHeatingCosts.AreaFillStrict);

            float totallyMissingPercentage = 0;

            // Define room
            Space room = Environment.GetRoom();

            // Get room points
            List<Vector3> roomPoints = room.GetWorldPoints();

            // Get room min and max
            double minX = roomPoints.Min(v => v.X);
            // The room must have at least one point, since LINQ Min and Max throw on an empty
            // sequence.
            double maxX = roomPoints.Max(v => v.X);
            double minY = roomPoints.Min(v => v.Y);
            double maxY = roomPoints.Max(v => v.Y);

            (Vector3, Vector3) RoomMinMaxTuple = (new Vector3(minX, minY, 0), new Vector3(maxX, maxY, 0));

            // Generate walls
            PolyLine3 walls = new PolyLine3();
            if (roomPoints != null && roomPoints.Count > 0)
            {
                // When the last point already repeats the first, the polyline is built with the
                // flag false, otherwise true, so the boundary is closed exactly once without a
                // duplicate edge.
                if (roomPoints[0].ApproximatelyEquals(roomPoints[roomPoints.Count - 1], 0.0000001))
                {
                    // points are same at beginning and end
                    walls = new PolyLine3(roomPoints, false);
                }
                else
                {
                    // points are not the same at beginning and end
                    walls = new PolyLine3(roomPoints, true);
                }
            }

            // Get planned route
            List<Vector3> planned = Environment.FinalUFHRoute.ToList();

            PolyLine3 routeWalls = new PolyLine3();
            // The route is wrapped the same way, and only its ClosestPoint is used. A route whose
            // ends coincide is built with the flag false, exactly like the walls.
            if (planned != null && planned.Count > 0)
            {
                if (planned[0].ApproximatelyEquals(planned[planned.Count - 1], 0.0000001))
                {
                    // points are same at beginning and end
                    routeWalls = new PolyLine3(planned, false);
                }
                else
                {
                    // points are not the same at beginning and end
                    routeWalls = new PolyLine3(planned, true);
                }
            }


            float xCheckSize = (float)Math.Abs(RoomMinMaxTuple.Item2.X - RoomMinMaxTuple.Item1.X);
            float yCheckSize = (float)Math.Abs(RoomMinMaxTuple.Item2.Y - RoomMinMaxTuple.Item1.Y);

            float yLength = yCheckSize / (room.TargetFillSpacing * 0.5f);
            float xLength = xCheckSize / (room.TargetFillSpacing * 0.5f);

            // Cold wall corners in world coordinates. Only the first two define the cold segment
            // used for labelling below.
            List<Vector3> colds = room.GetWorldColdWallCornersList();
            // Each sample keeps a label: 1 for an ordinary wall point and 10 for a point on the
            // cold wall.
            List<(Vector3 point, double wall)> allXY = new List<(Vector3 point, double wall)>();

            foreach (LineSegment3 wall in walls.Edges)
            {
                double wallLength = wall.Length();
                // Samples are spaced half a fill spacing apart, truncated to a whole count.
                // Example: a 1000-long wall at spacing 100 gets 20 samples at offsets 0, 50, …
                // 950; the end point itself is not sampled.
                int pointCount = (int)(wallLength / (room.TargetFillSpacing * 0.5f));

                for (int j = 0; j < pointCount; j++)
                {
                    // alpha runs from 1 downward, so the blend below equals start + (end - start)
                    // * j*h/L. Sample 0 is the wall's start point.
                    double alpha = 1.0 - ((j * (room.TargetFillSpacing * 0.5f)) / wallLength);

                    allXY.Add((wall.StartPoint * alpha + wall.EndPoint * (1 - alpha), 1));
                }
            }

            // At least two cold corners are needed to form the cold segment; otherwise every
            // sample stays an ordinary point and no ColdAreaFill term is produced.
            bool hasCold = colds.Count > 1;

            // Label all points as cold or other
            int xyIterator = 0;
            if (hasCold)
            {
                LineSegment3 coldLine = new LineSegment3(colds[0], colds[1]);

                for (; xyIterator < allXY.Count; xyIterator++)
                {
                    // Samples lying on the cold segment within 0.001 are relabelled 10. Corner
                    // samples shared with the cold wall's start also qualify.
                    if (coldLine.Intersects(allXY[xyIterator].point, 0.001))
                    {
                        allXY[xyIterator] = (allXY[xyIterator].point, 10);
                    }
                }
            }

            // Calculate distance for points outside the cold wall
            double distancedFillCost = 0;
            double distancedFilledCount = 0;

            // Calculate distance for points on the cold wall
            double distancedFillCostRest = 0;
            double distancedFilledCountRest = 0;

            float straightBonus = 1 / (float)System.Math.Sqrt(2);


            Vector3 roomSize = room.GetBoundaryRectSize();

            // Cold sub-spaces at the current added cold size. Index 1 supplies the normaliser for
            // cold samples when it exists.
            var coldSubSpaces = room.GetColdWallSubSpaces(Environment.addedColdAreaSize, 0);

            // Ordinary samples are scored relative to the room's larger bounding dimension.
            double maxColdSize = Math.Max(roomSize.X, roomSize.Y);
            double maxColdSizeForCost = maxColdSize;

            if (coldSubSpaces.Count > 1 && coldSubSpaces[1] != null)
            {
                // Cold samples are scored relative to the width of the cold sub-space's bounding
                // rectangle, the X size of cold sub-space 1, when that sub-space exists.
                maxColdSizeForCost = coldSubSpaces[1].GetBoundaryRectSize().X;
            }

            foreach ((Vector3 point, double wall) checkexPoint in allXY)
            {
                Vector3 closestPoint = routeWalls.ClosestPoint(checkexPoint.point);
                double distF = closestPoint.DistanceTo(checkexPoint.point);
                // Samples at or beyond the larger room dimension from the route are skipped
                // entirely: they add to neither the sum nor the count, and so do not lower the
                // average.
                if (distF < maxColdSize)
                {
                    if (checkexPoint.wall < 10)
                    {
                        // Closeness score 1 - sqrt(d/max): a sample the route touches scores 1,
                        // and one a quarter of the way out scores 0.5. Example: d 1000 and max
                        // 4000 give 1 - 0.5 = 0.5.
                        double alpha = distF / maxColdSize;
                        double distCost = 1.0 - Math.Sqrt(alpha);
                        distancedFillCost += distCost;
                        distancedFilledCount++;
                    }
                    else
                    {
                        double alpha = distF / maxColdSizeForCost;
                        double distCost = 1.0 - Math.Sqrt(alpha);
                        distancedFillCostRest += distCost;
                        distancedFilledCountRest++;
                    }
                }
            }

            double costPerFilled = 0;
            // The mean closeness of ordinary samples; it stays 0 when none were in range, which
            // yields the full penalty below.
            if (distancedFilledCount > 0)
            {
                costPerFilled = distancedFillCost / distancedFilledCount;
            }

            // The mean is clamped to 1 so the square root below never receives a negative
            // argument.
            if (costPerFilled > 1)
            {
                costPerFilled = 1;
            }

            // The penalty is sqrt(1 - mean closeness). Example: a mean of 0.75 gives 0.5, and with
            // K 100000 and multiplier 0.5 the value is 25000.
            totallyMissingPercentage = (float)Math.Sqrt(1 - costPerFilled);
            costs.Add((UnderFloorHeatingCosts.AreaFillStrict, remainingAreaCost * multiplier, totallyMissingPercentage * remainingAreaCost * multiplier));

            // Cold wall fill cost only when a cold wall exists
            if (hasCold)
            {
                double costPerFilledRest = 0;
                if (distancedFilledCountRest > 0)
                {
                    costPerFilledRest = distancedFillCostRest / distancedFilledCountRest;
                }

                if (costPerFilledRest > 1)
                {
                    costPerFilledRest = 1;
                }

                // The cold-wall penalty is linear, 1 - mean closeness, not square-rooted like the
                // strict term. Example: a mean of 0.6 gives 0.4.
                float restAreaCost = 1 - (float)costPerFilledRest;

                float coldAreaFillK = GetK(UnderFloorHeatingCosts.ColdAreaFill);
                costs.Add((UnderFloorHeatingCosts.ColdAreaFill, coldAreaFillK * multiplier, restAreaCost * coldAreaFillK * multiplier));
            }

            return costs;
        }

        /// <summary>
        /// Produces one Collision entry, charged in full if any interior route segment crosses a
        /// room or obstacle edge, and zero otherwise.
        /// </summary>
        private List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateCollisionCosts(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();

            float collisionK = GetK(UnderFloorHeatingCosts.Collision);
            List<Vector3> ufhRoute = Environment.FinalUFHRoute.ToList();

            List<LineSegment3> walls = new List<LineSegment3>();

            Space room = Environment.GetRoom();
            List<List<Vector3>> space = new List<List<Vector3>>();
            // The room outline is the first polygon; each obstacle outline follows it, and all are
            // treated alike as walls.
            space.Add(room.GetWorldPoints());

            foreach (Obstacle item in Environment.GetObstacles())
            {
                space.Add(item.GetWorldPolygon().GetPoints());
            }

            for (int j = 0; j < space.Count; j++)
            {
                // Empty outlines are skipped; the modulo below would otherwise have nothing to
                // index.
                if (space[j].Count == 0)
                {
                    continue;
                }
                for (int i = 0; i < space[j].Count; i++)
                {
                    Vector3 p1 = space[j][i];
                    // The modulo wraps the last vertex back to the first, so every polygon
                    // contributes its closing edge.
                    Vector3 p2 = space[j][(i + 1) % space[j].Count];

                    // Duplicate vertices and edges of length 1 or less are dropped so
                    // near-degenerate edges cannot report crossings.
                    if (!p1.ApproximatelyEquals(p2, 0.0000001) && p1.DistanceTo(p2) > 1.0)
                    {
                        walls.Add(new LineSegment3(p1, p2));
                    }
                }
            }

            // The loop below skips the first and last route segments, from point 0 to 1 and from
            // Count-2 to Count-1, so the route's feed legs may cross walls freely. Example: a
            // 5-point route tests only segments 1→2 and 2→3.
            bool collides = false;
            // Skip the first and last point
            for (int j = 1; j < ufhRoute.Count - 2; j++)
            {
                // Collision test against walls
                Vector3 p1 = ufhRoute[j];
                Vector3 p2 = ufhRoute[j + 1];

                LineSegment3 line = new LineSegment3(p1, p2);

                Vector3 direction = line.Direction();
                // Both ends are pulled inward along the direction vector by 0.1, so a segment that
                // merely ends on a wall does not count as crossing it.
                line = new LineSegment3(line.StartPoint + (direction * 0.1), line.EndPoint + (direction * -0.1));

                for (int i = 0; i < walls.Count; i++)
                {
                    // Walls parallel to the segment within 0.01 are not tested; runs alongside a
                    // wall never count as collisions.
                    if (!walls[i].IsParallelTo(direction, 0.01))
                    {
                        Vector3 intersection = new Vector3();

                        // collides is reassigned on every tested wall, so only a crossing that
                        // survives the corner checks below ends the search.
                        collides = walls[i].Intersects(line, ref intersection, 0.00001);

                        // Crossings within 0.5 of either wall end are ignored, so passing through
                        // a corner or a shared vertex is tolerated.
                        bool threshStart = walls[i].StartPoint.DistanceTo(intersection) < 0.5;
                        bool threshEnd = walls[i].EndPoint.DistanceTo(intersection) < 0.5;

                        collides &= !threshStart;
                        collides &= !threshEnd;

                        if (collides)
                        {
                            double length = line.Length();
                            break;
                        }
                    }
                }

                if (collides)
                {
                    break;
                }
            }

            // The result is binary: one crossing costs as much as many.
            if (collides)
            {
                costs.Add((UnderFloorHeatingCosts.Collision, collisionK * multiplier, 1 * collisionK * multiplier));
            }
            else
            {
                costs.Add((UnderFloorHeatingCosts.Collision, collisionK * multiplier, 0 * collisionK * multiplier));
            }

            return costs;
        }

        /// <summary>
        /// Scores the spacing between the two blocks' patterns along the cold wall. It probes
        /// points set one ColdAreaSize in from the cold wall(s), snaps each probe to block 0's
        /// pattern and then to block 1's pattern, and compares that gap with the target fill
        /// spacing.
        /// </summary>
        private List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateDistanceBetweenSpacesCosts(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();

            float gapK = GetK(UnderFloorHeatingCosts.Gap);
            Space room = Environment.GetRoom();
            List<SimulationBlock> simulationBlocks = Environment.GetSimulationBlockTree().GetAllNodes().ToList();
            List<Space> subSpaces = room.GetColdWallSubSpaces(0, 0);

            // Without two cold-wall sub-spaces the method returns an empty list, so no Gap entry
            // is produced at all.
            if (subSpaces.Count < 2 || subSpaces[0] == null || subSpaces[1] == null)
            {
                return costs;
            }

            // Cold area side that should be inside the area and patterns not overlapping each other
            List<Vector3> roomPoints = room.GetWorldPoints();
            double minX = roomPoints.Min(v => v.X);
            double maxX = roomPoints.Max(v => v.X);
            double minY = roomPoints.Min(v => v.Y);
            double maxY = roomPoints.Max(v => v.Y);

            (Vector3, Vector3) RoomMinMaxTuple = (new Vector3(minX, minY, 0), new Vector3(maxX, maxY, 0));

            bool addConnections = true;
            List<Vector3> subSpace0Route = new List<Vector3>();
            List<Vector3> subSpace1Route = new List<Vector3>();

            // With fewer than two blocks, or either block having under three distinct route
            // points, the worst case is charged instead.
            if (simulationBlocks.Count < 2)
            {
                addConnections = false;
            }
            else
            {
                // Note the cross-over: block 1's route feeds the non-cold polyline and block 0's
                // route feeds the cold one.
                subSpace0Route = simulationBlocks[1].Pattern.Route.Distinct().ToList();
                subSpace1Route = simulationBlocks[0].Pattern.Route.Distinct().ToList();

                if (subSpace0Route == null || subSpace0Route.Count < 3 || subSpace1Route == null || subSpace1Route.Count < 3)
                {
                    addConnections = false;
                }
            }

            // If no connections to be added, return full cost
            if (!addConnections)
            {
                // The worst-case gap is the room's larger bounding dimension, taken as a raw
                // length. Example: 4000 × 1000 × 0.5 = 2000000.
                double centerDistanceWorst = Math.Max(maxX - minX, maxY - minY);
                float k = GetK(UnderFloorHeatingCosts.Gap);

                float cost2 = (float)centerDistanceWorst * k * multiplier;

                costs.Add((UnderFloorHeatingCosts.Gap, k * multiplier, cost2));

                return costs;
            }

            // Get first subSpace route
            List<Vector3> pattern0Transformed = new List<Vector3>();
            simulationBlocks[1].TransformToWorldCoords(subSpace0Route, pattern0Transformed);

            // Get second subSpace route
            List<Vector3> pattern1Transformed = new List<Vector3>();
            simulationBlocks[0].TransformToWorldCoords(subSpace1Route, pattern1Transformed);

            PolyLine3 cold = new PolyLine3();
            // Each polyline is built with the flag false when its first and last points already
            // coincide and true otherwise, matching the handling of the room walls elsewhere in
            // this class.
            if (pattern1Transformed[0].ApproximatelyEquals(pattern1Transformed[pattern1Transformed.Count - 1], 0.0000001))
            {
                // points are same at beginning and end
                cold = new PolyLine3(pattern1Transformed, false);
            }
            else
            {
                // points are not the same at beginning and end
                cold = new PolyLine3(pattern1Transformed, true);
            }

            PolyLine3 nonCold = new PolyLine3();
            if (pattern0Transformed[0].ApproximatelyEquals(pattern0Transformed[pattern0Transformed.Count - 1], 0.0000001))
            {
                // points are same at beginning and end
                nonCold = new PolyLine3(pattern0Transformed, false);
            }
            else
            {
                // points are not the same at beginning and end
                nonCold = new PolyLine3(pattern0Transformed, true);
            }

            float xCheckSize = (float)Math.Abs(RoomMinMaxTuple.Item2.X - RoomMinMaxTuple.Item1.X);
            float yCheckSize = (float)Math.Abs(RoomMinMaxTuple.Item2.Y - RoomMinMaxTuple.Item1.Y);

            float yLength = yCheckSize / (float)(room.TargetFillSpacing * 0.5f);
            float xLength = xCheckSize / (float)(room.TargetFillSpacing * 0.5f);

            List<Vector3> coldPoints = new List<Vector3>();
            List<Vector3> colds = room.GetWorldColdWallCornersList();
            var lcold = colds.Count;

            float oneWallStraightBonus = 1 / (float)System.Math.Sqrt(2);

            bool cornered = false;
            double rotationAngle = ((Space)room).RotationZ;
            RotationMatrix3 wr = new RotationMatrix3((rotationAngle * (Math.PI)) / 180, new Vector3(0, 0, 1));
            Vector3 coldEndline = new Vector3(1, 0, 0);
            coldEndline.RotateRotationMatrix(wr);

            Vector3 topEndLine = new Vector3(0, -1, 0);
            topEndLine.RotateRotationMatrix(wr);

            // Two cold corners mean one cold wall; probes are placed along it.
            if (colds.Count == 2)
            {
                LineSegment3 wall = new LineSegment3(colds[0], colds[1]);
                Vector3 wallDir = wall.Direction();
                // Offset of one ColdAreaSize perpendicular to the wall. Both sides are tried,
                // because the inward side depends on the wall's winding.
                Vector3 wallOffset = wallDir.PerpendicularClockwise() * (float)room.ColdAreaSize;
                Vector3 wallOffset2 = wallOffset * -1;

                Vector3 wallCenter = wall.GetMidPoint();

                Vector3 onePoint = wallCenter + wallOffset;

                Vector3 twoPoint = wallCenter + wallOffset2;

                PolyLine3 area = new PolyLine3(room.GetWorldPoints().Distinct().ToList(), true);

                // The side whose offset midpoint lies inside the room is used. If neither does,
                // offSet1 stays the default vector and probes sit on the wall itself.
                bool oneFree = area.IsInsidePolygon(onePoint, true);
                bool twoFree = area.IsInsidePolygon(twoPoint, true);

                // Truncated count of probes, keeping one spacing clear at each end. Example: wall
                // 1000 at spacing 100 gives 8 probes at 100, 200, … 800 along the wall. A wall
                // shorter than two spacings gives none, which leads to the worst-case charge
                // below.
                int lines1 = (int)((wall.Length() - room.TargetFillSpacing * 2) / room.TargetFillSpacing);
                int lines2 = (int)(((wall.Length() - room.ColdAreaSize) - room.TargetFillSpacing * 2) / room.TargetFillSpacing);

                Vector3 offSet1 = new Vector3();

                if (oneFree)
                {
                    offSet1 = wallOffset;
                }
                else if (twoFree)
                {
                    offSet1 = wallOffset2;
                }

                for (int i = 0; i < lines1; i++)
                {
                    coldPoints.Add(wall.StartPoint + (wallDir * (((i + 1) * room.TargetFillSpacing)) + offSet1));
                }
            }
            else if (colds.Count == 3)
            {
                // Three cold corners describe two cold walls meeting at colds[1]; probes are
                // placed along both.
                LineSegment3 wall1 = new LineSegment3(colds[0], colds[1]);
                LineSegment3 wall2 = new LineSegment3(colds[1], colds[2]);
                Vector3 wallDir1 = wall1.Direction();
                Vector3 wallDir2 = wall2.Direction();
                double coldArea = room.ColdAreaSize;

                List<Vector3> oui = room.GetWorldPoints().Distinct().ToList();
                Vector3 midPoint = (colds[0] + colds[2]) * 0.5;

                PolyLine3 area = new PolyLine3(room.GetWorldPoints().DistinctPoints().ToList(), true);

                // If the midpoint between the outer corners is outside the room, the walls form an
                // outside corner and the layout is treated as cornered.
                if (!area.IsInsidePolygon(midPoint, false))
                {
                    cornered = true;
                }

                if (cornered)
                {
                    // When cornered, both wall directions are reversed before probe offsets and
                    // steps are computed.
                    wallDir1 *= -1;
                    wallDir2 *= -1;
                }

                Vector3 offSet1 = new Vector3();
                int lines1 = 0;

                // Cornered layouts probe the wall's full length minus two spacings; otherwise
                // ColdAreaSize is also subtracted, leaving room for the other wall's strip.
                if (cornered)
                {
                    lines1 = (int)((wall1.Length() - room.TargetFillSpacing * 2) / room.TargetFillSpacing);
                }
                else
                {
                    lines1 = (int)(((wall1.Length() - coldArea) - room.TargetFillSpacing * 2) / room.TargetFillSpacing);
                }

                // As in the single-wall case, the inward side of each wall is chosen by testing
                // which offset midpoint lies inside the room.
                Vector3 wall1Offset = wallDir1.PerpendicularClockwise() * coldArea;
                Vector3 wall1Offset2 = wall1Offset * -1;

                Vector3 wall1Onezero = wall1.GetMidPoint() + wall1Offset;

                Vector3 wall1Twozero = wall1.GetMidPoint() + wall1Offset2;

                bool wall1OneFree = area.IsInsidePolygon(wall1Onezero, true);
                bool wall1TwoFree = area.IsInsidePolygon(wall1Twozero, true);

                if (wall1OneFree)
                {
                    offSet1 = wall1Offset;
                }
                else if (wall1TwoFree)
                {
                    offSet1 = wall1Offset2;
                }

                Vector3 offSet2 = new Vector3();
                int lines2 = 0;
                if (cornered)
                {
                    lines2 = (int)((wall2.Length() - room.TargetFillSpacing * 2) / room.TargetFillSpacing);
                }
                else
                {
                    lines2 = (int)(((wall2.Length() - coldArea) - room.TargetFillSpacing * 2) / room.TargetFillSpacing);
                }

                Vector3 wall2Offset = wallDir2.PerpendicularClockwise() * coldArea;
                Vector3 wall2Offset2 = wall2Offset * -1;

                Vector3 wall2Onezero = wall2.GetMidPoint() + wall2Offset;

                Vector3 wall2Twozero = wall2.GetMidPoint() + wall2Offset2;

                bool wall2OneFree = area.IsInsidePolygon(wall2Onezero, true);
                bool wall2TwoFree = area.IsInsidePolygon(wall2Twozero, true);

                if (wall2OneFree)
                {
                    offSet2 = wall2Offset;
                }
                else if (wall2TwoFree)
                {
                    offSet2 = wall2Offset2;
                }

                // Wall-1 probes start at the wall's start point (i = 0), unlike the single-wall
                // case, which starts one spacing in.
                for (int i = 0; i < lines1; i++)
                {
                    coldPoints.Add(wall1.StartPoint + (wallDir1 * (i * room.TargetFillSpacing)) + offSet1);
                }

                if (!cornered)
                {
                    for (int i = 0; i < lines2; i++)
                    {
                        // In the non-cornered case, wall-2 probes are shifted by ColdAreaSize
                        // along the wall to skip the strip already covered from wall 1.
                        coldPoints.Add(wall2.StartPoint + (wallDir2 * (i * room.TargetFillSpacing + coldArea)) + offSet2);
                    }
                }
                else
                {
                    for (int i = 0; i < lines2; i++)
                    {
                        coldPoints.Add(wall2.StartPoint + (wallDir2 * (i * room.TargetFillSpacing)) + offSet2);
                    }
                }
            }

            List<Vector3> nearestCold = new List<Vector3>();

            // Each probe is first snapped to the cold block's pattern; that snapped point, not the
            // probe, is then matched to the other pattern.
            for (int i = 0; i < coldPoints.Count; i++)
            {
                Vector3 np = cold.ClosestPoint(coldPoints[i]);
                nearestCold.Add(np);
            }

            List<Vector3> nearestNonCold = new List<Vector3>();
            for (int i = 0; i < nearestCold.Count; i++)
            {
                Vector3 np = nonCold.ClosestPoint(nearestCold[i]);
                nearestNonCold.Add(np);
            }

            double amountOfDistance = 0;

            for (int i = 0; i < nearestCold.Count; i++)
            {
                // Per-probe error is how far the gap between the two patterns is from one fill
                // spacing. Example: at spacing 100, gaps of 100, 130 and 70 give errors 0, 30 and
                // 30.
                double dist = Math.Abs(nearestCold[i].DistanceTo(nearestNonCold[i]) - room.TargetFillSpacing);

                amountOfDistance += dist;
            }

            float cost = 0;
            // No probes means nothing could be measured, so the same worst case as above is
            // charged.
            if (nearestCold.Count == 0 || nearestNonCold.Count == 0)
            {
                double centerDistanceWorst = Math.Max(maxX - minX, maxY - minY);
                float k = GetK(UnderFloorHeatingCosts.Gap);

                float cost2 = (float)centerDistanceWorst * k * multiplier;

                costs.Add((UnderFloorHeatingCosts.Gap, k * multiplier, cost2));
                return costs;
            }
            // Mean error over probes; the example above gives 20, and a value of 20 × 1000 × 0.5 =
            // 10000.
            cost = (float)(amountOfDistance * (1.0 / nearestNonCold.Count));
            // Mean errors under 1 unit are treated as exact.
            if (cost < 1)
            {
                cost = 0;
            }

            costs.Add((UnderFloorHeatingCosts.Gap, gapK * multiplier, cost * gapK * multiplier));


            return costs;
        }

        /// <summary>
        /// Scores whether a block's main fill direction matches the cold (or, failing that,
        /// longest) wall's direction. Depending on pattern type and sub-space, the fill should run
        /// either along or across that wall.
        /// </summary>
        private (UnderFloorHeatingCosts costType, float multiplier, float value) CalculateDirectionCost(SimulationBlock cNode, float multiplier)
        {
            float cost = 0;
            float k = GetK(UnderFloorHeatingCosts.Direction);

            // Adds 1 for a disabled or boundary-invalid block. CalculateStateCost passes only
            // enabled, valid blocks, so this applies only to other callers.
            if (!cNode.FlagEnable || !cNode.FlagValidBoundary)
            {
                cost = cost + 1;
            }

            Space room = Environment.GetRoom();
            PatternType type = room.TargetRoutingPattern;
            Vector3 coldWallDir = ((Space)room).GetWallDirection(new List<string> { "ColdWall", "Longest" });

            // Sub-space 1 is the cold-area block, which always wants its fill parallel to the
            // wall.
            bool inColdArea = cNode.SubSpaceIndex == 1;

            float localCost;
            if (type == PatternType.AltCrosswise || type == PatternType.LRowUD || inColdArea)
            {
                (Vector3 v1, Vector3 v2) = cNode.GetPatternDirection();
                // For unit vectors, 1 - |dot| is 0 when parallel and 1 when perpendicular.
                // Example: 60 degrees apart gives 1 - 0.5 = 0.5.
                localCost = (float)(1.0 - Math.Abs(v1.DotProduct(coldWallDir)));
            }
            else
            {
                (Vector3 v1, Vector3 v2) = cNode.GetPatternDirection();
                // Other patterns want the fill perpendicular to the wall: |dot| is 0 at 90 degrees
                // and 1 when parallel.
                localCost = (float)Math.Abs(v1.DotProduct(coldWallDir));
            }

            // With two cold walls, no single wall direction fits the cold block, so its direction
            // is not scored.
            if (inColdArea && Environment.GetRoom().ColdWallList.Count == 2)
            {
                localCost = 0;
            }

            // Squared before weighting. Example: 0.5 becomes 0.25, and with K 500000 and
            // multiplier 0.5 the value is 62500.
            cost = cost + localCost * localCost;

            return (UnderFloorHeatingCosts.Direction, k * multiplier, cost * k * multiplier);
        }

        /// <summary>
        /// Penalises a route whose crossings of a test line cut across the room from the cold wall
        /// do not appear in increasing route order. With three or more cold corners two lines are
        /// tested, with two corners one line, and otherwise nothing is charged. The cost is
        /// all-or-nothing.
        /// </summary>
        private (UnderFloorHeatingCosts costType, float multiplier, float value) CalculateGradientCost(int step, float multiplier)
        {
            Space room = Environment.GetRoom();
            var colds = room.GetWorldColdWallCornersList();

            // Initialize a value to store the gradient K
            float value = GetK(UnderFloorHeatingCosts.Gradient);
            // The first three cold corners define two walls, colds[0]→colds[1] and
            // colds[1]→colds[2].
            if (colds.Count > 2)
            {
                // Create a PolyLine3 object based on the final UFH route
                PolyLine3 ufh = new PolyLine3(Environment.FinalUFHRoute.DistinctPoints().ToList(), false);


                // Get the cold wall points
                LineSegment3 wall = new LineSegment3(colds[0], colds[1]);
                LineSegment3 wall2 = new LineSegment3(colds[1], colds[2]);
                double wallLen = wall.Length();
                double wall2Len = wall2.Length();

                // Get the room points
                List<Vector3> roomRect = room.GetWorldPoints().Distinct().ToList();


                // Get the room rotation
                var roomRotation = ((Space)room).RotationZ;

                // Create a RotationMatrix3 object based on the room rotation
                RotationMatrix3 rotationZ = new RotationMatrix3((roomRotation * (Math.PI)) / 180, new Vector3(0, 0, 1));

                // Initialize a boolean to check if the room is cornered
                bool cornered = false;

                // Initialize the cold area end line vector
                Vector3 coldEndline = new Vector3(1, 0, 0);

                // Rotate the cold area end line vector based on the room rotation
                coldEndline.RotateRotationMatrix(rotationZ);

                // Initialize the top end line vector
                Vector3 topEndLine = new Vector3(0, -1, 0);

                // Rotate the top end line vector based on the room rotation
                topEndLine.RotateRotationMatrix(rotationZ);

                // Get the midpoint of the cold wall
                Vector3 midPoint = (colds[0] + colds[2]) * 0.5;

                // Create a PolyLine3 object based on the room points
                PolyLine3 area = new PolyLine3(room.GetWorldPoints().DistinctPoints().ToList(), true);

                // Check if the midpoint is inside the polygon, if not, the room is cornered
                if (!area.IsInsidePolygon(midPoint, false))
                {
                    // Same outside-corner test as in the gap scorer: the midpoint between the
                    // outer corners lies outside the room.
                    cornered = true;
                }

                // If the room is cornered, reverse the end line vectors
                if (cornered)
                {
                    // Reversing both rotated axes makes the test lines point into the room from
                    // the walls when the walls form an outside corner.
                    coldEndline *= -1;
                    topEndLine *= -1;
                }

                // Get the room dimensions
                Vector3 roomSize = room.GetBoundaryRectSize();

                // Calculate the maximum size
                float maxSize = (float)Math.Max(roomSize.X, roomSize.Y);

                // Calculate the first cut back value
                float firstCutBack = (float)((wallLen - room.ColdAreaSize) * 0.5);

                // Calculate the second cut back value
                float secondCutBack = (float)((wall2Len - room.ColdAreaSize) * 0.5) + room.ColdAreaSize;

                // If the room is cornered, set the cut back values to the cold area size
                if (cornered)
                {
                    // Cornered layouts start both test lines two ColdAreaSize lengths from each
                    // wall's start. Otherwise the first line starts midway along wall 1's non-cold
                    // part and the second midway along wall 2's part after the strip. Example:
                    // wall 3000, cold 1000 gives 1000; wall 4000 gives 1500 + 1000 = 2500.
                    firstCutBack = (float)(room.ColdAreaSize + room.ColdAreaSize);
                    secondCutBack = (float)(room.ColdAreaSize + room.ColdAreaSize);
                }

                // Calculate the first start point
                Vector3 firstStartPoint = wall.StartPoint + (wall.Direction() * firstCutBack);

                // Create a LineSegment3 object based on the first start point
                LineSegment3 testSegment = new LineSegment3(firstStartPoint, firstStartPoint + (coldEndline * maxSize));
                // The start is nudged 5 units along the line so the route's own legs at the wall
                // are less likely to register as crossings.
                testSegment.StartPoint = testSegment.StartPoint + (testSegment.Direction() * 5);

                // Calculate the second start point
                Vector3 secondStartPoint = wall2.StartPoint + (wall2.Direction() * secondCutBack);

                // Create a LineSegment3 object based on the second start point
                LineSegment3 testSegment2 = new LineSegment3(secondStartPoint, secondStartPoint + (topEndLine * maxSize));
                testSegment2.StartPoint = testSegment2.StartPoint + (testSegment2.Direction() * 5);


                // Check for intersections
                Vector3 intersection = firstStartPoint;
                // The test line is clipped to where it meets the room boundary. If no meeting
                // point is found, intersection keeps its initial value, the unnudged start point.
                bool intersects = area.Intersects(testSegment, ref intersection);

                Vector3 intersection2 = secondStartPoint;
                bool intersects2 = area.Intersects(testSegment2, ref intersection2);

                // Update the end points of the line segments
                testSegment = new LineSegment3(testSegment.StartPoint, intersection);
                // Rebuilt with clipped ends so only crossings inside the room are collected.
                testSegment2 = new LineSegment3(testSegment2.StartPoint, intersection2);


                // Get the intersections with the walls
                List<Vector3> intersections = new List<Vector3>();
                // Crossings are then sorted by distance from the line's start, so the lists run
                // outward from the wall.
                ufh.IntersectWithLine(testSegment, ref intersections, false);

                // Sort the intersections points by distance
                intersections.Sort((a, b) => testSegment.StartPoint.DistanceTo(a)
                    .CompareTo(testSegment.StartPoint.DistanceTo(b)));


                // Get the intersections with the second test segment
                List<Vector3> intersections2 = new List<Vector3>();
                ufh.IntersectWithLine(testSegment2, ref intersections2, false);

                // Sort the intersections points by distance
                intersections2.Sort((a, b) => testSegment2.StartPoint.DistanceTo(a)
                    .CompareTo(testSegment2.StartPoint.DistanceTo(b)));


                // Initialize the wall indexes
                List<double> wallIndexes = Enumerable.Repeat(0.0, intersections.Count).ToList();
                // One route position per crossing, initialised to 0 for crossings not matched to
                // any edge.
                List<double> wallIndexes2 = Enumerable.Repeat(0.0, intersections2.Count).ToList();

                // Find the right wall index for each intersection
                for (int index = 0; index < ufh.Edges.Count; index++)
                {
                    for (int lastIndex = 0; lastIndex < wallIndexes.Count; lastIndex++)
                    {
                        if (ufh.Edges[index].IsOnSegment(intersections[lastIndex], 0.01))
                        {
                            // Route position = edge index + fraction along that edge; for example,
                            // a crossing 30% along edge 4 becomes 4.3. A point on two edges, such
                            // as a shared vertex, keeps the later edge's value.
                            wallIndexes[lastIndex] = index + (ufh.Edges[index].StartPoint.DistanceTo(intersections[lastIndex]) / ufh.Edges[index].Length());
                        }
                    }

                    for (int routeIndex = 0; routeIndex < wallIndexes2.Count; routeIndex++)
                    {
                        if (ufh.Edges[index].IsOnSegment(intersections2[routeIndex], 0.01))
                        {
                            wallIndexes2[routeIndex] = index + (ufh.Edges[index].StartPoint.DistanceTo(intersections2[routeIndex]) / ufh.Edges[index].Length());
                        }
                    }

                }

                bool firstWallAligned = false;
                // Every adjacent pair of crossings is compared. Fewer than two crossings never
                // charges.
                for (int routeIndex = 1; routeIndex < wallIndexes.Count; routeIndex++)
                {
                    // A drop in route position between neighbouring crossings means the route
                    // reaches a farther row before a nearer one. That marks the line as violated.
                    if (wallIndexes[routeIndex] - wallIndexes[routeIndex - 1] < 0)
                    {
                        firstWallAligned = true;
                        break;
                    }
                }

                bool secondWallAligned = false;
                for (int routeIndex = 1; routeIndex < wallIndexes2.Count; routeIndex++)
                {
                    if (wallIndexes2[routeIndex] - wallIndexes2[routeIndex - 1] < 0)
                    {
                        secondWallAligned = true;
                        break;
                    }
                }

                // If the intersection order never reverses along the route, there is no cost
                if (!firstWallAligned && !secondWallAligned)
                {
                    return (UnderFloorHeatingCosts.Gradient, value * multiplier, value * 0 * multiplier);
                }

                // Any violation on either line charges the whole Gradient weight: 100000 × 0.5 =
                // 50000 at the usual multiplier.
                return (UnderFloorHeatingCosts.Gradient, value * multiplier, value * 1 * multiplier);
            }
            else if (colds.Count == 2)
            {
                // Create a PolyLine3 object based on the final UFH route
                PolyLine3 ufh = new PolyLine3(Environment.FinalUFHRoute.DistinctPoints().ToList(), false);

                // Get the cold wall points
                LineSegment3 wall = new LineSegment3(colds[0], colds[1]);
                wall.Length();

                // Get the room points
                List<Vector3> roomRect = room.GetWorldPoints().Distinct().ToList();

                // Get the room rotation
                var roomRotation = ((Space)room).RotationZ;

                // Create a RotationMatrix3 object based on the room rotation
                RotationMatrix3 rotationZ = new RotationMatrix3((roomRotation * (Math.PI)) / 180, new Vector3(0, 0, 1));

                // Stays 0 in this branch, so the single test line always starts midway along the
                // non-cold part of the wall.
                int corneredAmount = 0;

                // Initialize the cold area end line vector
                Vector3 coldEndline = new Vector3(1, 0, 0);

                // Rotate the cold area end line vector based on the room rotation
                coldEndline.RotateRotationMatrix(rotationZ);

                // Create a PolyLine3 object based on the room points
                PolyLine3 area = new PolyLine3(room.GetWorldPoints().DistinctPoints().ToList(), true);


                // Get the room dimensions
                Vector3 roomSize = room.GetBoundaryRectSize();

                // Calculate the maximum size
                float maxSize = (float)Math.Max(roomSize.X, roomSize.Y);
                double firstCutBack = (float)((wall.Length() - room.ColdAreaSize) * 0.5);


                if (corneredAmount > 0)
                {
                    firstCutBack = (float)(room.ColdAreaSize + room.ColdAreaSize);
                }

                // Calculate the first start point
                Vector3 firstStartPoint = wall.StartPoint + (wall.Direction() * firstCutBack);

                // Create a LineSegment3 object based on the first start point
                LineSegment3 testSegment = new LineSegment3(firstStartPoint, firstStartPoint + (coldEndline * maxSize));
                // The same 5-unit nudge and boundary clipping as the two-wall case, applied to one
                // line along the rotated X axis.
                testSegment.StartPoint = testSegment.StartPoint + (testSegment.Direction() * 5);

                // Check for intersections
                Vector3 intersection = firstStartPoint;
                bool intersects =
                    area.Intersects(testSegment, ref intersection);

                // Update the end points of the line segments
                testSegment = new LineSegment3(testSegment.StartPoint, intersection);

                // Get the intersections with the walls
                List<Vector3> intersections = new List<Vector3>();
                ufh.IntersectWithLine(testSegment, ref intersections, false);
                intersections.Sort((a, b) => testSegment.StartPoint.DistanceTo(a)
                    .CompareTo(testSegment.StartPoint.DistanceTo(b)));

                // Initialize the wall indexes
                List<double> wallIndexes = Enumerable.Repeat(0.0, intersections.Count).ToList();

                // Find the right wall index for each intersection
                for (int index = 0; index < ufh.Edges.Count; index++)
                {
                    for (int lastIndex = 0; lastIndex < wallIndexes.Count; lastIndex++)
                    {
                        if (ufh.Edges[index].IsOnSegment(intersections[lastIndex], 0.01))
                        {
                            // Same edge-index-plus-fraction route position as above, so crossings
                            // can be compared in route order.
                            wallIndexes[lastIndex] = index + (ufh.Edges[index].StartPoint.DistanceTo(intersections[lastIndex]) / ufh.Edges[index].Length());
                        }
                    }
                }

                bool firstWallAligned = false;
                for (int routeIndex = 1; routeIndex < wallIndexes.Count; routeIndex++)
                {
                    if (wallIndexes[routeIndex] - wallIndexes[routeIndex - 1] < 0)
                    {
                        firstWallAligned = true;
                        break;
                    }
                }

                // If the intersection order never reverses along the route, there is no cost
                if (!firstWallAligned)
                {
                    return (UnderFloorHeatingCosts.Gradient, value * multiplier, value * 0 * multiplier);
                }

                // A single out-of-order pair charges the full Gradient weight.
                return (UnderFloorHeatingCosts.Gradient, value * multiplier, value * 1 * multiplier);
            }
            else
            {
                // No gradient
                return (UnderFloorHeatingCosts.Gradient, value * multiplier, 0 * multiplier);
            }
        }

        /// <summary>
        /// Scores spiral layouts on two terms. ColdAreaFill is charged at full weight
        /// unconditionally. PathToColdArea starts at zero and is computed only when there are at
        /// least two cold corners and the environment's FinalRoute is non-empty.
        /// </summary>
        private List<(UnderFloorHeatingCosts costType, float multiplier, float value)> CalculateSpiralCost(float multiplier)
        {
            List<(UnderFloorHeatingCosts costType, float multiplier, float value)> costs = new List<(UnderFloorHeatingCosts costType, float multiplier, float value)>();
            List<Vector3> colds = Environment.GetRoom().GetWorldColdWallCornersList();

            float colAreaGoal = GetK(UnderFloorHeatingCosts.PathToColdArea);
            float fillGoal = GetK(UnderFloorHeatingCosts.ColdAreaFill);

            // This must stay the first entry: the tuple is replaced in place through costs[0]
            // below.
            costs.Add((UnderFloorHeatingCosts.PathToColdArea, colAreaGoal * multiplier, 0));

            costs.Add((UnderFloorHeatingCosts.ColdAreaFill, fillGoal * multiplier, fillGoal * multiplier));

            // The guard checks FinalRoute, while the distance helper below is given FinalUFHRoute.
            if (colds.Count > 1 && Environment.FinalRoute.Count > 0)
            {
                var colValues = Environment.getDistanceToColdWallCorner(Environment.FinalUFHRoute, false, colds);
                double distance = colValues.distance;
                double colDistance = colValues.colDistance;
                float cost = Math.Abs((float)(distance / (colDistance + 0.0001f)) - 1);
                // Capped at 1 before squaring, so the penalty never exceeds the full weight.
                // Example: distance 1200 and colDistance 1000 give 0.2, then 0.04, or 200 at K
                // 10000 and multiplier 0.5.
                cost = cost > 1 ? 1 : cost;
                float colDistanceCost = cost * cost;
                costs[0] = (UnderFloorHeatingCosts.PathToColdArea, colAreaGoal * multiplier, colDistanceCost * colAreaGoal * multiplier);
            }


            return costs;
        }

        /// <summary>
        /// Block-direction gradient scorer taking pre-split cold and non-cold block lists. At the
        /// final step it combines whether the route's gradient increases over the cold sub-space
        /// with how many non-cold blocks run back against the cold block's direction. At other
        /// steps it charges the full weight.
        /// </summary>
        private (UnderFloorHeatingCosts costType, float multiplier, float value) CalculateGradientCost_Old(int step, List<SimulationBlock> cNodeColdArea, List<SimulationBlock> cNodeNonColdArea, float multiplier)
        {
            Space space = Environment.GetRoom();
            bool isTwoColdWall = space.GetWorldColdWallCornersList().Count > 2;
            // Indexes [0] and [1] are read below, so the sub-space list must hold at least two
            // entries.
            List<Space> subSpaces = space.GetColdWallSubSpaces(Environment.addedColdAreaSize, 0);

            List<Vector3> colds = space.GetWorldCornersList();

            float cost = 0;
            float k = GetK(UnderFloorHeatingCosts.Gradient);

            if (colds.Count > 0 && step == Environment.MaxControlSteps - 1)
            {
                // A missing sub-space means there is no cold/non-cold split to judge, so nothing
                // is charged.
                if (subSpaces[0] == null || subSpaces[1] == null)
                {
                    return (UnderFloorHeatingCosts.Gradient, k * multiplier, 0);
                }

                // No blocks at all is the worst case (1.0), and no cold blocks is charged half
                // (0.5).
                if (cNodeColdArea.Count == 0 && cNodeNonColdArea.Count == 0)
                {
                    return (UnderFloorHeatingCosts.Gradient, k * multiplier, k * multiplier * 1.0f);
                }

                if (subSpaces[1] != null && cNodeColdArea.Count == 0)
                {
                    return (UnderFloorHeatingCosts.Gradient, k * multiplier, k * multiplier * 0.5f);
                }

                (Vector3 v1, Vector3 v2) = cNodeColdArea.First().GetPatternDirection();

                if (subSpaces[0] != null && subSpaces[1] != null)
                {
                    // Base cost is 0 when the environment reports an increasing gradient over the
                    // cold sub-space and 0.5 otherwise.
                    bool increase = Environment.IsGradIncrease(Environment.FinalUFHRoute, subSpaces[1], false);
                    cost = increase ? 0 : 0.5f;
                }

                foreach (SimulationBlock cNode in cNodeNonColdArea)
                {
                    float addition = 0;
                    Vector3 angle = cNode.GetPatternDirection().Item1;
                    // Negating the direction makes "within 45 degrees" mean that the non-cold
                    // block runs roughly opposite to the cold block.
                    angle.Negate();

                    if (angle.AngleTo(v1) * (180 / Math.PI) < 45)
                    {
                        addition = 0.5f;
                    }

                    // With two cold walls, alignment with the second direction also counts. Each
                    // block adds at most 0.5, even if both tests pass.
                    if (isTwoColdWall && angle.AngleTo(v2) * (180 / Math.PI) < 45)
                    {
                        addition = 0.5f;
                    }

                    // Example: a non-increasing gradient (0.5) plus two opposing blocks (1.0)
                    // gives 1.5, or 75000 at K 100000 and multiplier 0.5.
                    cost += addition;
                }
            }
            else
            {
                cost = 1.0f;
            }

            return (UnderFloorHeatingCosts.Gradient, k * multiplier, cost * k * multiplier);
        }

        /// <summary>
        /// Scores where a block's connection point sits. One part, applied only when a cold block
        /// is involved, measures how far along the cold polygon's edges the connection is from the
        /// cold fill's start corner. The other part measures whether the point lands near a corner
        /// of the parent's filled area.
        /// </summary>
        private (UnderFloorHeatingCosts costType, float multiplier, float value) CalculateCornerConnectionCost(SimulationBlock cNode, SimulationBlock parentNode, float multiplier)
        {
            float cost = 0;
            float k = GetK(UnderFloorHeatingCosts.CornerConnection);
            float margin = 10.0f;

            Vector3 cornerPoint = cNode.ConnectionPointPosition;

            Space space = Environment.GetRoom();
            List<Vector3> coldWallPoints = space.GetWorldColdWallCornersList();
            bool hasColdWall = coldWallPoints.Count > 0;
            List<Vector3> spacePoints = space.GetWorldPoints();

            SimulationBlock coldCNode = null;

            // The cold block is whichever of the two nodes lies in sub-space 1, checking the node
            // itself first. If neither does, the cold part below is skipped.
            if (cNode.SubSpaceIndex == 1)
            {
                coldCNode = cNode;
            }
            else if (parentNode.SubSpaceIndex == 1)
            {
                coldCNode = parentNode;
            }

            // Cold connection line
            if (hasColdWall && coldCNode != null)
            {
                Vector3 startPoint = (Vector3)coldCNode.Position.GetWorldValue();

                // With more than two cold corners, the far end is the third corner, so the two
                // points span both cold walls.
                int endPoint = 1;
                if (coldWallPoints.Count > 2)
                {
                    endPoint = 2;
                }
                Vector3 wallPoint1 = coldWallPoints[0];
                Vector3 wallPoint2 = coldWallPoints[endPoint];

                Vector3 otherPoint;
                // The fill is assumed to start at the cold corner nearer the block's position, or
                // at the other one when the block's fill direction is reversed.
                if (startPoint.DistanceTo(wallPoint1) < startPoint.DistanceTo(wallPoint2))
                {
                    startPoint = wallPoint1;
                    otherPoint = wallPoint2;
                }
                else
                {
                    startPoint = wallPoint2;
                    otherPoint = wallPoint1;
                }

                if (coldCNode.PatternOptions.ReverseFillDirection)
                {
                    startPoint = otherPoint;
                }

                // Cleanup the route
                List<Vector3> colSubSpace = coldCNode.GetWorldPatternRoutes().Distinct().ToList();

                double rotationAngle = space.RotationZ;
                RotationMatrix3 wr = new RotationMatrix3((rotationAngle * (Math.PI)) / 180, new Vector3(0, 0, 1));
                Vector3 coldEndline = new Vector3(1, 0, 0);
                coldEndline.RotateRotationMatrix(wr);

                Vector3 topEndLine = new Vector3(0, -1, 0);
                topEndLine.RotateRotationMatrix(wr);
                Vector3 midPoint = (wallPoint1 + wallPoint2) * 0.5;

                PolyLine3 area = new PolyLine3(space.GetWorldPoints().DistinctPoints().ToList(), true);

                Vector3 roomSize = space.GetBoundaryRectSize();
                float maxSize = (float)Math.Max(roomSize.X, roomSize.Y);

                float firstCutBack = (float)((wallPoint1.DistanceTo(wallPoint2) - space.ColdAreaSize) * 0.5);

                // Shifted lines are mapped through the room's nested transformation, and their
                // endpoint nearest the chosen start corner becomes the reference start position.
                List<LineSegment3> shiftedLines = space.GetShiftedLines(Environment.addedColdAreaSize);

                double minDistFromPoint = double.MaxValue;
                Vector3 startPosition = shiftedLines.First().StartPoint;

                for (int i = 0; i < shiftedLines.Count; i++)
                {
                    RigidTransformation3 transformations = space.GetNestedRigidTransformation();

                    Vector3 point1Trans = new Vector3();
                    Vector3 point2Trans = new Vector3();

                    LineSegment3 shiftedLine = shiftedLines[i];
                    transformations.TransformPoint(ref shiftedLine.StartPoint, ref point1Trans);
                    transformations.TransformPoint(ref shiftedLine.EndPoint, ref point2Trans);

                    LineSegment3 shiftedLineLocal = new LineSegment3(point1Trans, point2Trans);
                    shiftedLines[i] = shiftedLineLocal;

                    if (shiftedLineLocal.StartPoint.DistanceTo(startPoint) < minDistFromPoint)
                    {
                        minDistFromPoint = shiftedLineLocal.StartPoint.DistanceTo(startPoint);
                        startPosition = shiftedLineLocal.StartPoint;
                    }

                    if (shiftedLineLocal.EndPoint.DistanceTo(startPoint) < minDistFromPoint)
                    {
                        minDistFromPoint = shiftedLineLocal.EndPoint.DistanceTo(startPoint);
                        startPosition = shiftedLineLocal.EndPoint;
                    }
                }

                // Cold sub-space 1 at the current added cold size; its outline is the path along
                // which distances are measured.
                var coldPoly = new PolyLine3(space.GetColdWallSubSpaces(Environment.addedColdAreaSize, 0)[1].GetWorldPoints(), true);

                startPosition = coldPoly.ClosestPoint(startPosition);

                LineSegment3 distanceLineSegment = new LineSegment3(startPosition, startPoint);
                Vector3 cornerPointClosest = coldPoly.ClosestPoint(cornerPoint);

                List<Vector3> cornerPoints = new List<Vector3> { startPosition, cornerPointClosest };
                // Both the start position and the connection point are projected onto the cold
                // outline, and their distances along the outline's edges are compared.
                var closestStuffAnother = coldPoly.ClosestPointsAndDistancesAlongEdges(cornerPoints);

                List<double> distances = closestStuffAnother.distances;
                double totalDistance = closestStuffAnother.totalDistance;
                double localEdgePatternDistance = coldPoly.Edges.Sum(item => item.Length());

                double otherDistance = distances[1];

                double finalLocalDistance;
                // A connection point lying on the straight line from the start position to the
                // start corner counts as exactly at the start.
                if (distanceLineSegment.IsOnSegment(cornerPointClosest, 0.001))
                {
                    finalLocalDistance = 0;
                }
                else
                {
                    // A zero distance for the connection point is replaced by totalDistance before
                    // the difference is taken.
                    if (otherDistance == 0)
                    {
                        otherDistance = totalDistance;
                    }

                    double dist1 = Math.Abs(otherDistance - distances[0]);
                    double otherDist = totalDistance - dist1;

                    // The shorter of the direct difference and its complement to totalDistance is
                    // kept.
                    finalLocalDistance = Math.Min(dist1, otherDist);
                }

                // Offsets under the 10-unit margin are ignored.
                if (finalLocalDistance < margin)
                {
                    finalLocalDistance = 0;
                }

                // Normalised by half the outline length and squared with a factor of 0.5. Example:
                // outline 4000 and offset 500 give (0.25)^2 × 0.5 = 0.03125.
                double alphaValue2 = finalLocalDistance / (localEdgePatternDistance / 2);
                cost += (float)alphaValue2 * (float)alphaValue2 * 0.5f;
            }

            // Corner connection
            LineSegment3 distanceSegment = new LineSegment3();
            // The connection point is snapped to the simplified outline of the parent's filled
            // area; distanceSegment receives the segment it is measured against.
            Vector3 clampedPoint = GeometryExtensions.GetClosestPointOnPolygon(new PolyLine3(new List<Vector3>(parentNode.PatternFilledAreaAsWorldCoords().Distinct()).GetSimplifiedPolygon(), true), cornerPoint, out distanceSegment);

            // 0 when the snapped point is at an end of that segment and 1 at its middle, so
            // connections near corners are cheapest. The squared value is halved, so this part
            // adds at most 0.5.
            double alphaValue = Math.Min(distanceSegment.StartPoint.DistanceTo(clampedPoint), distanceSegment.EndPoint.DistanceTo(clampedPoint)) / (distanceSegment.Length() / 2);
            cost += (float)alphaValue * (float)alphaValue * 0.5f;

            return (UnderFloorHeatingCosts.CornerConnection, k * multiplier, cost * k * multiplier);
        }

        /// <summary>
        /// Scores how far a block's connection point is from sitting exactly one fill spacing off
        /// the parent's filled area. An invalid connection point adds a flat extra charge.
        /// </summary>
        private (UnderFloorHeatingCosts costType, float multiplier, float value) CalculateGapCost(SimulationBlock cNode, SimulationBlock parentNode, float multiplier)
        {
            // Initial cost
            float cost = 0;
            float margin = 10.0f;

            float k = GetK(UnderFloorHeatingCosts.Gap);

            Space space = Environment.GetRoom();
            if (space.ColdWallList.Count == 1)
            {
                // Rooms with a single cold wall weigh this term five times heavier: 5000 instead
                // of 1000.
                k = k * 5;
            }

            Vector3 centerPoint = cNode.ConnectionPointPosition;

            LineSegment3 distanceSegment = new LineSegment3();
            Vector3 clampedPoint = GeometryExtensions.GetClosestPointOnPolygon(new PolyLine3(new List<Vector3>(parentNode.PatternFilledAreaAsWorldCoords().Distinct()).GetSimplifiedPolygon(), true), centerPoint, out distanceSegment);

            // The deviation of the actual distance from one fill spacing; either side counts.
            double distance = Math.Abs(space.TargetFillSpacing - centerPoint.DistanceTo(clampedPoint));
            double antiDistance = distance / space.TargetFillSpacing;

            // The squared relative deviation is scaled by the deviation's whole count of 10-unit
            // steps, capped at 100. Deviations under 10 cost nothing. Example: spacing 100 and
            // distance 140 give (0.4)^2 × 4 = 0.64.
            cost += (float)antiDistance * (float)antiDistance * Math.Min((float)Math.Floor(distance / margin), 100);


            if (!cNode.ConnectionPoint.IsValid)
            {
                // The added amount is k itself, so the final value for an invalid point includes a
                // k × k × multiplier term.
                cost += k;
            }

            return (UnderFloorHeatingCosts.Gap, k * multiplier, cost * k * multiplier);
        }

        /// <summary>
        /// Base weight per cost type. Direction is heaviest at 500000; Gap and
        /// DistanceToColdWallCorner are lightest at 1000. Any type not listed throws
        /// ArgumentOutOfRangeException, so every type a scorer emits must appear here.
        /// </summary>
        private float GetK(UnderFloorHeatingCosts costType)
        {
            switch (costType)
            {
                case UnderFloorHeatingCosts.PathToColdArea:
                return 10000.0f;
                case UnderFloorHeatingCosts.FollowShortestPath:
                return 50000.0f;
                case UnderFloorHeatingCosts.AreaFillStrict:
                return 100000.0f;
                case UnderFloorHeatingCosts.ColdAreaFill:
                return 100000.0f;
                case UnderFloorHeatingCosts.Direction:
                return 500000.0f;
                case UnderFloorHeatingCosts.ColdAreaReduction:
                return 100000.0f;
                case UnderFloorHeatingCosts.SmallestEdge:
                return 10000.0f;
                case UnderFloorHeatingCosts.Gradient:
                return 100000.0f;
                case UnderFloorHeatingCosts.BadAngle:
                return 10000.0f;
                case UnderFloorHeatingCosts.CornerConnection:
                return 30000.0f;
                case UnderFloorHeatingCosts.Gap:
                return 1000.0f;
                case UnderFloorHeatingCosts.DistanceToColdWallCorner:
                return 1000.0f;
                case UnderFloorHeatingCosts.Collision:
                return 10000.0f;
                case UnderFloorHeatingCosts.ConnectionPointWall:
                return 10000.0f;
                default:
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Both branches return 0.5, so every weighted term is currently scaled by one half,
        /// whatever the action type or step.
        /// </summary>
        private float GetMultiplier(int step)
        {
            if (!actionType.IsSimulationBlockAction())
            {
                return 0.5f;
            }

            return 0.5f;
        }

        /// <summary>
        /// Reference-path length below which the two-corner branch of CalculateColdAreaCosts2 skips
        /// the FollowShortestPath term. It is shared by every instance because it is static.
        /// </summary>
        private static float FollowShortestPathThreshold = 100;
    }
}
