/*
 * Scores a candidate underfloor-heating layout held in an Environment by turning its route, room
 * geometry and tree of simulation blocks into weighted cost terms. CalculateStateCost collects one
 * tuple per term, each tagged with an UnderFloorHeatingCosts kind, a weight k and a cost. It then
 * merges the tuples by kind. Every weight starts from the fixed table in GetK and is scaled by
 * GetMultiplier. Several terms are only added on the final control step (MaxControlSteps - 1);
 * earlier steps get flat penalties instead. CalculateStateCost_old computes a single float from
 * its own hard-coded weights, and both it and the area-fill term can set
 * Environment.IsSolutionValid to false as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Utilities;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions;
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Services
{
    using Math = System.Math;

    /// <summary>
    /// Holds one Environment and one action type and derives every cost from the Environment's
    /// current room, route and block tree, so results change whenever that shared state changes
    /// between calls.
    /// </summary>
    public class EnvironmentCostService
    {
        /// <summary>
        /// Only GetMultiplier reads this.
        /// </summary>
        private ActionType actionType;

        /// <summary>
        /// Route length that routeDistTotal must exceed before the two-corner cold-area case adds a
        /// FollowShortestPath term; the three-corner case does not check it.
        /// </summary>
        private static float FollowShortestPathThreshold = 100f;
        /// <summary>
        /// Stores both arguments as given; nothing is computed here, so every cost is evaluated
        /// lazily on the next call.
        /// </summary>
        public EnvironmentCostService(Environment env, ActionType at)
        {
            this.actionType = at;
            this.Environment = env;
        }

        /// <summary>
        /// Shared state for all cost methods; they read the room, route, obstacles and tree from it
        /// and may write IsSolutionValid back.
        /// </summary>
        public Environment Environment { get; }

        /// <summary>
        /// Penalises shrinking the cold area only when the shrink removes at least one whole row at
        /// the denser spacing. Example: ColdAreaSize 650, spacing 100, added -40 gives 6 rows
        /// before and 610/100 = 6 after, so cost 0; added -150 gives 5 rows, percent 150/650 and
        /// cost k times that squared.
        /// </summary>
        private (UnderFloorHeatingCosts constraint, float k, float cost) CalculateColdAreaReductionCost(float multiplier)
        {
            // The weight is returned even when the cost is zero, so the grouping step in
            // CalculateStateCost still has a k to average for this kind.
            float k = multiplier * this.GetK(UnderFloorHeatingCosts.ColdAreaReduction);
            // Only a negative addedColdAreaSize counts as a reduction; zero or growth falls
            // through to a zero cost.
            if (this.Environment.addedColdAreaSize < 0)
            {
                Space space = this.Environment.GetRoom();
                // The int casts truncate, so both counts are whole rows and a shrink inside one
                // row leaves them equal.
                int cold_fill_sizeBase = (int)(space.ColdAreaSize / space.TargetDenserFillSpacing);
                int cold_fill_sizeReduced = (int)((space.ColdAreaSize + this.Environment.addedColdAreaSize) / space.TargetDenserFillSpacing);
                if (cold_fill_sizeBase > cold_fill_sizeReduced)
                {
                    // The fraction is relative to the unreduced cold area and is squared next, so
                    // halving the area costs k * 0.25.
                    float percent = Math.Abs(this.Environment.addedColdAreaSize) / this.Environment.GetRoom().ColdAreaSize;
                    float res = k * percent * percent;

                    return (UnderFloorHeatingCosts.ColdAreaReduction, k, res);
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
        /// Checks the final route for a short leg at a bend and gives a flat 0.1 * k as soon as one
        /// is found; the cost does not grow with the number of such legs.
        /// </summary>
        private (UnderFloorHeatingCosts constraint, float k, float cost) CalculateSmallestEdgeCost(float multiplier)
        {
            float k = multiplier * this.GetK(UnderFloorHeatingCosts.SmallestEdge);
            // Legs shorter than this many route units count as too small.
            double threshold = 33;
            List<Vector3> route = this.Environment.FinalUFHRoute;
            // A route with fewer than three points has no bend to test and is given the same flat
            // penalty as a short leg.
            if (route.Count < 3)
            {
                return (UnderFloorHeatingCosts.SmallestEdge, k, 0.1f * k);
            }

            Vector3 previous = route[0];
            Vector3 current = route[1];
            Vector3 next;

            // Direction of the first leg; the first leg's own length is never compared with the
            // threshold.
            Vector3 initVector = current - previous;
            initVector.Normalize();
            Vector3 addedVector;
            for (int i = 2; i < route.Count; i++)
            {
                next = route[i];
                addedVector = next - current;
                // Length is taken before normalising, because Normalize turns the vector into a
                // unit vector.
                double initDist = addedVector.Norm();
                addedVector.Normalize();
                // straight is true when the new leg is neither parallel nor antiparallel to the
                // previous one within 0.001 on the absolute dot product, i.e. at a real turn.
                bool straight = Math.Abs(Math.Abs(addedVector.DotProduct(initVector)) - 1) > 0.001;
                double angle = initVector.AngleTo(addedVector);
                // A collinear continuation never triggers the penalty even if short, so only short
                // legs that start a turn are punished.
                if (straight && initDist < threshold)
                {
                    return (UnderFloorHeatingCosts.SmallestEdge, k, 0.1f * k);
                }

                current = next;
                // The comparison always uses the latest two legs, so each bend is judged against
                // its own incoming direction.
                initVector = addedVector;
            }

            return (UnderFloorHeatingCosts.SmallestEdge, k, 0f);
        }

        /// <summary>
        /// Builds the full list of cost terms for a control step and returns one merged entry per
        /// cost kind that appeared.
        /// </summary>
        public List<(UnderFloorHeatingCosts constraint, float k, float cost)> CalculateStateCost(int step)
        {
            List<(UnderFloorHeatingCosts constraint, float k, float cost)> calculations = new();

            // The same multiplier scales every weight added below, including the per-block terms.
            float multiplier = this.GetMultiplier(step);

            calculations.Add(this.CalculateColdAreaReductionCost(multiplier));
            calculations.Add(this.CalculateSmallestEdgeCost(multiplier));
            // Adds nothing unless this is the final step and the room has corners, so
            // PathToColdArea and the related kinds are missing from earlier results.
            calculations.AddRange(this.CalculateColdAreaCosts(step, multiplier));
            calculations.AddRange(this.CalculateAreaFillCosts(step, multiplier));

            // Walks every node index; null, disabled or invalid-boundary nodes are skipped and add
            // no per-block term.
            OptimalTree tree = this.Environment.GetSimulationBlockTree();

            List<SimulationBlock> coldAreaNodes = new List<SimulationBlock>();
            List<SimulationBlock> nonColdAreaNodes = new List<SimulationBlock>();
            for (int i = 0; i < tree.GetNodeCount(); i++)
            {
                SimulationBlock c = tree.GetNodeFrom(i);
                if (c != null && c.FlagEnable && c.FlagValidBoundary)
                {
                    // SubSpaceIndex 1 marks a cold-area block; any other index is grouped as
                    // non-cold for the gradient check.
                    if (c.SubSpaceIndex == 1)
                    {
                        coldAreaNodes.Add(c);
                    }
                    else
                    {
                        nonColdAreaNodes.Add(c);
                    }

                    // One Direction entry per accepted block, so the summed Direction cost grows
                    // with the number of blocks.
                    calculations.Add(this.CalculateDirectionCost(c, multiplier));


                    // A ParentNodeIndex of -1 marks a block with no parent; only blocks with a
                    // parent get connection and gap terms.
                    if (c.ParentNodeIndex != -1)
                    {
                        SimulationBlock p = tree.GetNodeFrom(c.ParentNodeIndex);
                        calculations.Add(this.CalculateCornerConnectionCost(c, p, multiplier));
                        calculations.Add(this.CalculateGapCost(c, p, multiplier));
                    }
                }
            }

            // Must run after the loop because it needs the two block lists the loop filled.
            calculations.Add(this.CalculateGradientCost(step, coldAreaNodes, nonColdAreaNodes, multiplier));

            // Entries of the same kind are merged by averaging k and summing cost. Example: three
            // Direction entries costing 0, 250000 and 62500 become one Direction entry costing
            // 312500. Groups keep the order in which each kind first appeared.
            return calculations
                .GroupBy(item => item.constraint)
                .Select(group => 
                (
                    constraint: group.Key, 
                    k: group.Average(item => item.k), 
                    cost: group.Sum(item => item.cost)
                )
                ).ToList(); 
        }

        /// <summary>
        /// Returns one float that sums squared, weighted penalties for route shape, wall direction,
        /// area fill, connections and block count, using weights fixed inside the method rather
        /// than GetK.
        /// </summary>
        public float CalculateStateCost_old(int step)
        {
            float C = 0.0f;
            Space room = this.Environment.GetRoom();

            // With isJSON fixed at 1, every ternary below takes its first value.
            int isJSON = 1;
            (Vector3 bottomLeft, Vector3 topRight) boundingBox = room.Geometry.Polygon.GetBoundingRect(false);
            double width = Math.Abs(boundingBox.topRight.X - boundingBox.bottomLeft.X);
            double height = Math.Abs(boundingBox.topRight.Y - boundingBox.bottomLeft.Y);
            double maxDimension = Math.Max(width, height);

            // Step weight 1 / (MaxControlSteps - step): with 10 steps, step 0 gives 0.1 and step 9
            // gives 1, so later steps weigh more.
            float k01 = isJSON != 0 ? (float)((1.0f / (this.Environment.MaxControlSteps - step))) : 0.5f;

            float typeKA = isJSON != 0 ? 2000.0f : 200.0f;
            float typeKEtoCF = isJSON != 0 ? 50000.0f : 50000.0f;
            float typeKTE = isJSON != 0 ? 50000.0f : 50000.0f;
            float typeKRD = isJSON != 0 ? 500000.0f : 5000.0f;
            float typeKPS = isJSON != 0 ? 1000.0f : 1000.0f;
            float typeKSF = isJSON != 0 ? 200.0f : 20.0f;
            float typeKCN = isJSON != 0 ? 1000.0f : 10.0f;
            float typeKCCF = isJSON != 0 ? 100000.0f : 1f;
            float typeKDCW = isJSON != 0 ? 100.0f : 100.0f;

            List<Vector3> cornersList = room.GetWorldCornersList();
            // The corner and route-distance terms apply only on the final step; earlier steps skip
            // straight to direction and fill terms.
            if (cornersList.Count > 0 && step == this.Environment.MaxControlSteps - 1)
            { // only add this for the last step
                double[] entryPointWorld = room.EntryPoint.GetWorldDoubleArray();
                Vector3 entryPoint = new(entryPointWorld[0], entryPointWorld[1], entryPointWorld[2]);
                // Straight-line distance from the entry point to the nearest corner, used as the
                // reference length if no along-wall distance replaces it.
                double initMinDistance = cornersList.Select(c => c.DistanceTo(entryPoint)).Min();
                // A route of three points or fewer gets the flat penalties in the else branch
                // instead.
                if (this.Environment.FinalUFHRoute.Count > 3)
                {
                    List<Vector3> routeToCheck = room.GetWorldPoints();
                    for (int i = 0; i < cornersList.Count; i++)
                    {
                        double minDistance = double.MaxValue;
                        int minIndex = 0;
                        for (int j = 0; j < routeToCheck.Count; j++)
                        {
                            Vector3 m = routeToCheck[j];
                            double dist = m.DistanceTo(cornersList[i]);
                            if (dist < minDistance)
                            {
                                minDistance = dist;
                                minIndex = j;
                            }
                        }

                        cornersList[i] = routeToCheck[minIndex];
                    }

                    List<double> cornerDistances = new List<double>();

                    double totalDistance = 0;
                    // Length of the outline walked from its first to its last vertex, used below
                    // to measure the opposite way round.
                    for (int i = 1; i < routeToCheck.Count; i++)
                    {
                        Vector3 m = routeToCheck[i];
                        double d = m.DistanceTo(routeToCheck[i - 1]);
                        cornerDistances.Add(d);
                        totalDistance += d;
                    }

                    double minDist = double.MaxValue;
                    int entry_index = 0;
                    // Finds the outline edge closest to the entry point.
                    for (int i = 0; i < routeToCheck.Count - 1; i++)
                    {

                        LineSegment3 line = new(routeToCheck[i], routeToCheck[i + 1]);
                        double d = line.DistanceTo(entryPoint);
                        if (d < minDist)
                        {
                            minDist = d;
                            entry_index = i;
                        }
                    }

                    LineSegment3 entry_line = new(routeToCheck[entry_index], routeToCheck[entry_index + 1]);
                    // The entry point is projected onto that edge and inserted right after the
                    // edge start, so walks from rerouteStart begin at the entry.
                    entryPoint = entry_line.ClosestPoint(entryPoint);
                    int rerouteStart = entry_index + 1;
                    routeToCheck.Insert(rerouteStart, entryPoint);

                    double minReroutDist = float.MaxValue;
                    Vector3 minReroutPoint = new();
                    // For each snapped corner, walks forward from the entry, summing edge lengths
                    // until it reaches the corner, and keeps the shorter of that length and the
                    // remaining length the other way; the corner with the smallest such distance
                    // wins.
                    foreach (Vector3 corner in cornersList)
                    {
                        // Stays -1 if the walk never matches the corner, and -1 is below any real
                        // distance, so such a corner is picked.
                        double pointMinDist = -1;
                        double currentPath = 0;
                        int cornerLeftIndex = rerouteStart % routeToCheck.Count;
                        Vector3 cornerLeft = routeToCheck[cornerLeftIndex];
                        for (int i = 0; i < routeToCheck.Count; i++)
                        {
                            int currentIndex = (rerouteStart + i) % routeToCheck.Count;
                            Vector3 m = routeToCheck[currentIndex];
                            double d = m.DistanceTo(cornerLeft);
                            currentPath += d;
                            // Matching compares only X and Y with IsAlmostEqual, so Z differences
                            // are ignored.
                            if (routeToCheck[currentIndex].X.IsAlmostEqual(corner.X) && routeToCheck[currentIndex].Y.IsAlmostEqual(corner.Y))
                            {
                                pointMinDist = Math.Min(totalDistance - currentPath, currentPath);
                                break;
                            }

                            cornerLeft = routeToCheck[currentIndex];
                        }

                        if (pointMinDist < minReroutDist)
                        {
                            minReroutDist = pointMinDist;
                            minReroutPoint = corner;
                        }
                    }

                    // Replaces the straight-line reference with the along-wall distance once a
                    // corner has been evaluated.
                    if (minReroutDist < float.MaxValue)
                    {
                        initMinDistance = minReroutDist;
                    }

                    // Route search starts at index 1, skipping the first route point.
                    int indexOfCornerOnRoute = 1;

                    double initMinD = double.MaxValue;
                    int minCornerIndex = 0;
                    // Finds the route point closest to the chosen corner; initMinD is reused below
                    // as the remaining gap to that corner.
                    for (int i = indexOfCornerOnRoute; i < this.Environment.FinalUFHRoute.Count; i++)
                    {
                        Vector3 m = this.Environment.FinalUFHRoute[i];
                        double d = m.DistanceTo(minReroutPoint);
                        if (d < initMinD)
                        {
                            initMinD = d;
                            minCornerIndex = i;
                        }
                    }

                    // Calculate double route to route_ini ratio
                    double routeDStart = 0;
                    // Route length from index 1 up to that closest point.
                    for (int i = indexOfCornerOnRoute; i < minCornerIndex; i++)
                    {
                        Vector3 m = this.Environment.FinalUFHRoute[i];
                        Vector3 m2 = this.Environment.FinalUFHRoute[i + 1];
                        double d = m.DistanceTo(m2);
                        routeDStart += d;
                    }

                    // Ratio of route length to wall distance, minus one: a route of 12000 against
                    // 10000 gives 0.2, which adds 0.04 * typeKA * k01.
                    float value = (float)(routeDStart / (initMinDistance + 0.0001f)) - 1;
                    C += value * value * typeKA * k01;

                    // Calculate D to closest end corner
                    float value3 = (float)initMinD / (2.0f * room.TargetFillSpacing);
                    C += value3 * value3 * typeKDCW * k01;
                }
                else
                {
                    // Too short a route gets each penalty at full weight.
                    C += typeKA * k01;
                    C += typeKDCW * k01;
                }
            }

            // Reference direction the pattern direction of each block is compared against.
            Vector3 wallDir = room.GetWallDirection(new List<string>() { "ColdWall", "Longest" });
            // Dividing by 1e6 turns square millimetres into the square metres that all area terms
            // below use.
            double roomAreaInM = room.Geometry.GetAreaSize() / 1e6; // m2

            // calculate for all obstacle 
            List<Obstacle> obstaclesUFH = this.Environment.GetObstacles();
            List<Vector3> coldAreaList = room.CalculateColdArea(this.Environment.addedColdAreaSize);
            PolygonGeometry coldAreaPolyGeometry = null;
            float roomAreaColdPart = 0;
            // The cold area is split out only when its spacing differs from the normal spacing;
            // otherwise it stays part of the normal area.
            if (coldAreaList.Count > 0 && room.TargetDenserFillSpacing != room.TargetFillSpacing)
            {
                coldAreaPolyGeometry = new PolygonGeometry(new Polygon(coldAreaList));
                roomAreaColdPart = (float)coldAreaPolyGeometry.GetAreaSize() / 1e6f;
                roomAreaInM -= roomAreaColdPart;
            }

            double fullFillAreaLeft = roomAreaInM;
            // Taken before obstacles are subtracted from roomAreaColdPart, so the dense area left
            // starts from the obstacle-free cold area.
            float denseFillAreaLeft = roomAreaColdPart;

            if (obstaclesUFH != null && obstaclesUFH.Any())
            {
                for (int i = 0; i < obstaclesUFH.Count; ++i)
                {
                    // Each obstacle's overlap with the room is removed from the normal area, minus
                    // whatever part lies in the cold area, which is charged to the cold area
                    // instead.
                    float areaObstacle = (float)Polygon.CalculateIntersectionArea(obstaclesUFH[i].GetWorldPolygon().GetPoints(), room.GetWorldPolygon().GetPoints()) / 1e6f;
                    if (coldAreaPolyGeometry != null)
                    {
                        float areaObstacleColdPart = (float)Polygon.CalculateIntersectionArea(obstaclesUFH[i].GetWorldPolygon().GetPoints(), coldAreaPolyGeometry.Polygon.GetPoints()) / 1e6f;
                        areaObstacle -= areaObstacleColdPart;
                        roomAreaColdPart -= areaObstacleColdPart;
                    }

                    fullFillAreaLeft -= areaObstacle;
                }

                // Clamped so overlapping obstacles cannot push the remaining areas below zero.
                if (fullFillAreaLeft < 0)
                {
                    fullFillAreaLeft = 0;
                }

                if (roomAreaColdPart < 0)
                {
                    roomAreaColdPart = 0;
                }
            }

            OptimalTree tree = this.Environment.GetSimulationBlockTree();
            float areaSumNotPassed = 0;
            int addedBlocks = 0;
            for (int i = 0; i < tree.GetNodeCount(); i++)
            {
                SimulationBlock c = tree.GetNodeFrom(i);
                if (c != null && c.FlagEnable && c.FlagValidBoundary)
                { // check if the pattern is filling the space
                    addedBlocks++;
                    (Vector3 patternNodeDirection, Vector3 patternPerpendicularDirection) = c.GetPatternDirection();
                    // Zero when the block's pattern runs along the wall direction and 1 when
                    // perpendicular; squared and weighted by typeKRD.
                    float value = (float)(1 - Math.Abs(patternNodeDirection.DotProduct(wallDir)));
                    C += value * value * typeKRD * k01;

                    double filledAreaSizeForNodeInM = Math.Abs(c.Pattern.GetFilledAreaSize() / 1e6); // m2
                    // Each block's area is credited to whichever target spacing its own spacing is
                    // nearer; a tie goes to the normal area.
                    float D1 = Math.Abs(c.PatternOptions.FillSpacing - room.TargetDenserFillSpacing);
                    float D2 = Math.Abs(c.PatternOptions.FillSpacing - room.TargetFillSpacing);
                    if (coldAreaPolyGeometry != null && D1 < D2)
                    {
                        float filledAreaSizeForNodeColdPart = (float)(Polygon.CalculateIntersectionArea(tree.GetNodeFrom(i).PatternFilledAreaAsWorldCoords(), coldAreaPolyGeometry.Polygon.GetPoints()) / 1e6);

                        // Dense fill that falls outside the cold polygon is collected as area that
                        // did not count.
                        if (filledAreaSizeForNodeInM > filledAreaSizeForNodeColdPart)
                        {
                            areaSumNotPassed += (float)(filledAreaSizeForNodeInM - filledAreaSizeForNodeColdPart);
                        }

                        denseFillAreaLeft -= filledAreaSizeForNodeColdPart;
                        if (denseFillAreaLeft < 0f)
                        {
                            denseFillAreaLeft = 0f;
                        }
                    }
                    else if (D2 <= D1)
                    {
                        fullFillAreaLeft -= filledAreaSizeForNodeInM;
                        if (fullFillAreaLeft < 0.0)
                        {
                            fullFillAreaLeft = 0.0;
                        }
                    }

                    // A block without a valid connection on the final step adds the error weight
                    // and marks the solution invalid.
                    if (!c.ConnectionPoint.IsValid && step == this.Environment.MaxControlSteps - 1)
                    {
                        C += typeKPS * k01; 
                        this.Environment.IsSolutionValid = false;
                    }

                    if (c.ParentNodeIndex != -1)
                    {
                        Vector3 connectionPos = c.ConnectionPointPosition;
                        SimulationBlock parentNode = tree.GetNodeFrom(c.ParentNodeIndex);

                        LineSegment3 lineConnection;
                        // Closest point on the parent block's simplified fill outline to this
                        // block's connection point.
                        Vector3 closestConnectionPoint = BelviLix.AutoDesign.Domain.UFH.Extensions.GeometryExtensions.GetClosestPointOnPolygon(new PolyLine3(Space.GetSimplifiedPolygon(parentNode.PatternFilledAreaAsWorldCoords().Distinct().ToList()), true), connectionPos, out lineConnection);
                        // Normalised so 0 means the connection lies at a corner of that outline
                        // edge and 1 means it lies at the edge's midpoint.
                        double dist = Math.Min(lineConnection.StartPoint.DistanceTo(closestConnectionPoint), lineConnection.EndPoint.DistanceTo(closestConnectionPoint)) / (lineConnection.Length() / 2);
                        // How far the gap to the parent differs from one fill spacing, as a
                        // fraction of that spacing.
                        double dEnd = Math.Abs(room.TargetFillSpacing - connectionPos.DistanceTo(closestConnectionPoint)) / room.TargetFillSpacing;

                        C += (float)dEnd * (float)dEnd * typeKCCF * k01;
                        C += (float)dist * (float)dist * typeKCN * k01;
                    }
                }
            }

            // Fraction of the normal area left unfilled; the tiny offset keeps an empty area from
            // dividing by zero.
            float FAL = (float)(fullFillAreaLeft / (roomAreaInM + 0.00001f));

            // Leaving 95% or more unfilled marks the whole solution invalid.
            if (FAL >= 0.95f)
            {
                this.Environment.IsSolutionValid = false; 
            }
                

            // At 10% or more unfilled, every disabled or invalid-boundary block also adds the
            // direction and error weights; both branches add the same squared fill term.
            if (FAL >= 0.1f)
            {
                for (int i = 0; i < tree.GetNodeCount(); i++)
                {
                    SimulationBlock c = tree.GetNodeFrom(i);
                    if (c != null)
                    {
                        if (!c.FlagEnable || !c.FlagValidBoundary)
                        {
                            C += typeKRD * k01; // KRD is used to decide how important it is to choose the right direction
                            C += typeKPS * k01; // KPS is used for the error state
                        }
                    }
                }

                C += typeKEtoCF * FAL * FAL * k01;
            }
            else
            {
                C += typeKEtoCF * FAL * FAL * k01;
            }

            // Share of the room covered by dense fill outside the cold polygon, squared and
            // weighted like the unfilled area.
            float denseFillAreaLeftRelative = (float)(areaSumNotPassed / (roomAreaInM + 0.00001f));
            C += denseFillAreaLeftRelative * denseFillAreaLeftRelative * typeKEtoCF * k01;

            // Fraction of the cold area still unfilled after dense blocks are counted.
            float FAL_ = (float)(denseFillAreaLeft / (roomAreaColdPart + 0.00001f));
            C += (FAL_ * FAL_) * typeKTE * k01;

            // Zero blocks still give (0 - 1)^2 = 1, and three blocks give 4 * typeKSF * k01.
            C += (typeKSF) * ((addedBlocks - 1) * (addedBlocks - 1)) * k01; // KSF is the weight for the amount of subareas
            return C;
        }

        // Control cost
        public float CalculateControlCost()
        {
            // Always returns zero, so control contributes nothing to any cost.
            return 0f;
        }


        /// <summary>
        /// Cold-area route terms, produced only on the final step for rooms with corners; the
        /// room's corner count (two or three) picks which branch runs, and a route of three points
        /// or fewer gets full-weight penalties.
        /// </summary>
        List<(UnderFloorHeatingCosts constraint, float k, float cost)> CalculateColdAreaCosts(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts constraint, float k, float cost)> calculations = new();

            Space room = this.Environment.GetRoom();

            // Base weights; the multiplier is applied when each tuple is built.
            float k01 = this.GetK(UnderFloorHeatingCosts.PathToColdArea);
            float k02 = this.GetK(UnderFloorHeatingCosts.FollowShortestPath);
            float kep = this.GetK(UnderFloorHeatingCosts.DistanceToColdWallCorner);

            List<Vector3> roomWallCorners = room.GetWorldColdWallCornersList();

            if (room.GetWorldCornersList().Count > 0 && step == this.Environment.MaxControlSteps - 1)
            { // only add this for the last step
                if (this.Environment.FinalUFHRoute.Count > 3)
                {
                    // cold area is defined by 2 rows of dens lines. entryPoint should be closest to color area
                    List<Vector3> cornersList = room.GetWorldCornersList();
                    // Two corners: one set of cold-wall distances is taken along the final route.
                    if (cornersList.Count == 2)
                    {
                        (bool entryAsEnd, double routeDistToWall1, double routeDistToWall2, double routeDistStart, double routeDistEnd, double routeDistTotal) = this.Environment.getDistanceToColdWallCorner(this.Environment.FinalUFHRoute, false, cornersList);
                        bool entryPointIsInColdArea = this.Environment.entryPointIsInColdArea();
                        // Zero when the route reaches both wall ends at equal distance; 3000
                        // against 2000 gives 0.5, squared to 0.25.
                        float value = Math.Abs((float)(routeDistToWall1 / (routeDistToWall2 + 0.0001f)) - 1);
                        float value2 = value * value;
                        // An entry point already inside the cold area removes this penalty.
                        if (entryPointIsInColdArea)
                        {
                            value2 = 0;
                        }

                        calculations.Add((UnderFloorHeatingCosts.PathToColdArea,
                            k01 * multiplier,
                            value2 * k01 * multiplier));

                        if (routeDistTotal > EnvironmentCostService.FollowShortestPathThreshold)
                        {
                            // Zero when routeDistEnd equals routeDistTotal and 1 when it is zero,
                            // before squaring.
                            float valueD = (float)(routeDistEnd / (routeDistTotal + 0.0001f)) - 1;
                            value2 = valueD * valueD;
                            // Also zero when the total is near zero, to avoid a meaningless ratio.
                            if (entryPointIsInColdArea || routeDistTotal < 0.001) 
                            {
                                value2 = 0;
                            }

                            calculations.Add((UnderFloorHeatingCosts.FollowShortestPath,
                                k02 * multiplier,
                                value2 * k02 * multiplier));
                        }


                        // Calculate D to closest end corner
                        float value3 = (float)routeDistStart / (2.0f * room.TargetFillSpacing);
                        // Distance to the corner in units of two fill spacings, squared; not
                        // cleared when the entry is in the cold area.
                        value2 = value3 * value3;

                        calculations.Add((UnderFloorHeatingCosts.DistanceToColdWallCorner,
                            kep * multiplier,
                            value2 * kep * multiplier));
                    }
                    else if (cornersList.Count == 3)
                    {
                        // two cold walls
                        // entry switch in UFH may have sense. Now calculate branch for both walls (entry and open end)
                        List<Vector3> wallsListTo = new List<Vector3>() { cornersList[0] };
                        // Three corners: the first and third are the two candidate ends, and the
                        // one closer along the route is used.
                        List<Vector3> wallsListFrom = new List<Vector3>() { cornersList[2] };
                        // The route minus its first and last points is treated as a closed
                        // polyline for the path distance.
                        PolyLine3 routePl = new PolyLine3(this.Environment.FinalUFHRoute.GetRange(1, this.Environment.FinalUFHRoute.Count - 2), true);

                        (double routeDistToEntry, _) = this.Environment.CalculatePathDistance(cornersList[0], routePl);
                        (double routeDistFromEntry, _) = this.Environment.CalculatePathDistance(cornersList[2], routePl);
                        // The third corner replaces the first only when it is strictly closer; a
                        // tie keeps the first.
                        if(routeDistFromEntry < routeDistToEntry)
                        {
                            wallsListTo = wallsListFrom;
                        }

                        (bool entryAsEnd, double routeDistToWall1, double routeDistToWall2, double routeDistStart, double routeDistEnd, double routeDistTotal) = this.Environment.getDistanceToColdWallCorner(this.Environment.FinalUFHRoute, false, wallsListTo);
                        bool entryPointIsInColdArea = this.Environment.entryPointIsInColdArea();
                        float value = Math.Abs((float)(routeDistToWall1 / (routeDistToWall2 + 0.0001f)) - 1);
                        float value2 = value * value;
                        if (entryPointIsInColdArea)
                        {
                            value2 = 0;
                        }

                        calculations.Add((UnderFloorHeatingCosts.PathToColdArea,
                            k01 * multiplier,
                            value2 * k01 * multiplier));

                        // Unlike the two-corner case, this term is added without checking
                        // FollowShortestPathThreshold.
                        float valueD = (float)(routeDistEnd / (routeDistTotal + 0.0001f)) - 1;
                        value2 = valueD * valueD;
                        if (entryPointIsInColdArea || routeDistTotal < 0.001)
                        {
                            value2 = 0;
                        }

                        calculations.Add((UnderFloorHeatingCosts.FollowShortestPath,
                            k02 * multiplier,
                            value2 * k02 * multiplier));

                        // Calculate D to closest end corner
                        float value3 = (float)routeDistStart / (2.0f * room.TargetFillSpacing);
                        value2 = value3 * value3;

                        calculations.Add((UnderFloorHeatingCosts.DistanceToColdWallCorner,
                            kep * multiplier,
                            value2 * kep * multiplier)); 
                    }
                }
                else
                {
                    // A route of three points or fewer gives each term its full weight.
                    float valueTestD = 1;

                    calculations.Add((UnderFloorHeatingCosts.PathToColdArea,
                            k01 * multiplier,
                            valueTestD * k01 * multiplier));

                    calculations.Add((UnderFloorHeatingCosts.FollowShortestPath,
                            k02 * multiplier,
                            valueTestD * k02 * multiplier));

                    calculations.Add((UnderFloorHeatingCosts.DistanceToColdWallCorner,
                            kep * multiplier,
                            valueTestD * kep * multiplier));
                }
            }

            return calculations;
        }

        /// <summary>
        /// Returns two terms: AreaFillStrict for normal-spacing area left unfilled plus dense fill
        /// spilling outside the cold area, and ColdAreaFill for cold area left unfilled.
        /// </summary>
        List<(UnderFloorHeatingCosts constraint, float k, float cost)> CalculateAreaFillCosts(int step, float multiplier)
        {
            List<(UnderFloorHeatingCosts constraint, float k, float cost)> calculations = new();

            Space room = this.Environment.GetRoom();

            float k01 = this.GetK(UnderFloorHeatingCosts.AreaFillStrict);
            float k02 = this.GetK(UnderFloorHeatingCosts.ColdAreaFill);

            double roomAreaInM = room.Geometry.GetAreaSize() / 1e6;
            List<Obstacle> obstaclesUFH = this.Environment.GetObstacles();
            List<Vector3> coldAreaWithAdd = room.CalculateColdArea(this.Environment.addedColdAreaSize);
            float correctionForDenserLine = 0;
            // With two cold walls, the cold area that must be filled is shrunk by one denser
            // spacing.
            if (room.ColdWallList.Count == 2)
            {
                correctionForDenserLine = room.TargetDenserFillSpacing;
            }
            List<Vector3> coldAreaWithAddLess = room.CalculateColdArea(this.Environment.addedColdAreaSize - correctionForDenserLine);
            float oneTargetFillSpacingWithSign = room.TargetFillSpacing;
            // The normal area to fill excludes a cold area grown by one TargetFillSpacing, so a
            // band beside the cold area is not demanded.
            List<Vector3> coldAreaLessOneTargetFillSpacing = room.CalculateColdArea(this.Environment.addedColdAreaSize + oneTargetFillSpacingWithSign);

            float areaColdPolygonToCount = 0;
            // An empty cold polygon leaves the cold target at zero.
            if (coldAreaWithAdd.Count > 0 && coldAreaWithAddLess.Count > 0)
            {
                PolygonGeometry coldAreaLessPolyGeometry = new PolygonGeometry(new Polygon(coldAreaWithAddLess));
                areaColdPolygonToCount = (float)coldAreaLessPolyGeometry.GetAreaSize() / 1e6f;
            }

            double fullFillAreaLeft = roomAreaInM;

            if (coldAreaWithAdd.Count > 0 && coldAreaLessOneTargetFillSpacing.Count > 0)
            {
                PolygonGeometry coldAreaPolyGeometryOneLess = new PolygonGeometry(new Polygon(coldAreaLessOneTargetFillSpacing));
                fullFillAreaLeft = roomAreaInM - (float)coldAreaPolyGeometryOneLess.GetAreaSize() / 1e6f;
            }

            PolygonGeometry coldAreaPolyGeometry = null;
            if(coldAreaWithAdd.Count > 0)
            {
                coldAreaPolyGeometry = new PolygonGeometry(new Polygon(coldAreaWithAdd));
            }

            if (obstaclesUFH != null && obstaclesUFH.Any())
            {
                for (int i = 0; i < obstaclesUFH.Count; ++i)
                {
                    float areaObstacle = (float)Polygon.CalculateIntersectionArea(obstaclesUFH[i].GetWorldPolygon().GetPoints(), room.GetWorldPolygon().GetPoints()) / 1e6f;
                    // The room area loses each obstacle in full, while the normal fill target
                    // loses only the part outside the cold polygon.
                    roomAreaInM -= areaObstacle;
                    if(coldAreaPolyGeometry != null)
                    {
                        float areaObstacleColdPart = (float)Polygon.CalculateIntersectionArea(obstaclesUFH[i].GetWorldPolygon().GetPoints(), coldAreaPolyGeometry.Polygon.GetPoints()) / 1e6f;
                        areaObstacle -= areaObstacleColdPart;
                        areaColdPolygonToCount -= areaObstacleColdPart;
                    }

                    fullFillAreaLeft -= areaObstacle;
                }

                if (fullFillAreaLeft < 0)
                {
                    fullFillAreaLeft = 0;
                }

                if (areaColdPolygonToCount < 0)
                {
                    areaColdPolygonToCount = 0;
                }
            }

            // Areas under 0.01 m² are treated as zero so rounding noise does not create ratios.
            if(Math.Abs(roomAreaInM) < 0.01f)   {   roomAreaInM = 0; }

            if (Math.Abs(areaColdPolygonToCount) < 0.01f) {   areaColdPolygonToCount = 0;  }

            if (Math.Abs(fullFillAreaLeft) < 0.01f) {   fullFillAreaLeft = 0;  }

            {
                double fullFillAreaLeftForKAddition = fullFillAreaLeft;
                float coldFillAreaKAddition = areaColdPolygonToCount;
                float fullFillAreaOfBlock = 0;
                OptimalTree tree = this.Environment.GetSimulationBlockTree();
                for (int i = 0; i < tree.GetNodeCount(); i++)
                {
                    SimulationBlock c = tree.GetNodeFrom(i);
                    // Only enabled blocks with a valid boundary count toward filled area.
                    if (c != null && c.FlagEnable && c.FlagValidBoundary)
                    {
                        // check if the pattern is filling the space
                        if (c.ConnectionPoint.IsValid || step != this.Environment.MaxControlSteps - 1)
                        {
                            double filledAreaSizeForNodeInM = Math.Abs(c.Pattern.GetFilledAreaSize() / 1e6); // m2
                            //--------k02 addition
                            if(coldAreaPolyGeometry != null && c.SubSpaceIndex == 1 && c.PatternOptions.FillSpacing == room.TargetDenserFillSpacing)
                            {
                                float filledAreaSizeForNodeColdPart = (float)(Polygon.CalculateIntersectionArea(tree.GetNodeFrom(i).PatternFilledAreaAsWorldCoords(), coldAreaPolyGeometry.Polygon.GetPoints()) / 1e6);
                                if (filledAreaSizeForNodeInM > filledAreaSizeForNodeColdPart)
                                {
                                    // The part of a cold block lying outside the cold polygon adds
                                    // to fullFillAreaOfBlock, which is penalised below.
                                    fullFillAreaOfBlock += (float)(filledAreaSizeForNodeInM - filledAreaSizeForNodeColdPart);
                                }

                                coldFillAreaKAddition -= filledAreaSizeForNodeColdPart;
                                if (coldFillAreaKAddition < 0)
                                {
                                    coldFillAreaKAddition = 0;
                                }
                            }
                            else if (c.SubSpaceIndex == 0 && c.PatternOptions.FillSpacing == room.TargetFillSpacing)
                            {
                                // Normal blocks reduce the normal area still to fill, clamped at
                                // zero.
                                fullFillAreaLeftForKAddition -= (filledAreaSizeForNodeInM);
                                if (fullFillAreaLeftForKAddition < 0)
                                {
                                    fullFillAreaLeftForKAddition = 0;
                                }
                            }
                        }
                    }
                }

                if (Math.Abs(fullFillAreaLeftForKAddition) < 0.01f) {   fullFillAreaLeftForKAddition = 0; }

                if (Math.Abs(coldFillAreaKAddition) < 0.01f) {   coldFillAreaKAddition = 0;  }

                // Share of the normal target still unfilled: 5 m² left of 20 gives 0.25; a zero
                // target gives 0.
                float FALStrict = (float)(fullFillAreaLeftForKAddition / (fullFillAreaLeft + 0.00001f));
                float fullFillAreaOfBlockRelative = (float)(fullFillAreaOfBlock / (roomAreaInM + 0.00001f));
                float coldFillAreaRelative = (float)(coldFillAreaKAddition / (areaColdPolygonToCount + 0.00001f));

                // Leaving 95% or more of the normal target unfilled marks the solution invalid.
                if (FALStrict >= 0.95f)
                {
                    this.Environment.IsSolutionValid = false;
                }

                // Unlike most terms this one is linear, not squared.
                float relativeFillLeft = Math.Abs(FALStrict) + Math.Abs(fullFillAreaOfBlockRelative);

                calculations.Add((UnderFloorHeatingCosts.AreaFillStrict,
                            k01 * multiplier,
                            relativeFillLeft * k01 * multiplier));

                // Share of the cold target still unfilled, linear as well.
                float coldFillAreaKAdditionNormalised = Math.Abs(coldFillAreaRelative);

                calculations.Add((UnderFloorHeatingCosts.ColdAreaFill,
                            k02 * multiplier,
                            coldFillAreaKAdditionNormalised * k02 * multiplier));
            }

            return calculations;
        }

        /// <summary>
        /// Direction penalty for one block: up to 1 for a disabled or invalid block, plus the
        /// squared misalignment with the wall direction.
        /// </summary>
        private (UnderFloorHeatingCosts constraint, float k, float cost) CalculateDirectionCost(SimulationBlock cNode, float multiplier)
        {
            float value = 0;
            float k0 = this.GetK(UnderFloorHeatingCosts.Direction);

            if (!cNode.FlagEnable || !cNode.FlagValidBoundary)
            {
                value++;
            }

            Space room = this.Environment.GetRoom();
            PatternType patternType = room.TargetRoutingPattern;
            Vector3 wallDir = room.GetWallDirection(new List<string>() { "ColdWall", "Longest" });
            bool isColdArea = cNode.SubSpaceIndex == 1;
            float v;

            // L-shaped patterns and cold blocks should run along the wall, so the penalty is 1 -
            // |dot|; other patterns should run across it, so it is |dot|. A 60° angle gives |dot|
            // 0.5, v 0.5 and 0.25 added.
            if (patternType == PatternType.LReverse || patternType == PatternType.LRowUD || isColdArea)
            {
                (Vector3 patternNodeDirection, Vector3 patternPerpendicularDirection) = cNode.GetPatternDirection();
                v = (float)(1 - Math.Abs(patternNodeDirection.DotProduct(wallDir)));
            }
            else
            {
                (Vector3 patternNodeDirection, Vector3 patternPerpendicularDirection) = cNode.GetPatternDirection();
                v = (float)Math.Abs(patternNodeDirection.DotProduct(wallDir));
            }

            // With two cold walls, cold blocks get no direction penalty.
            if (isColdArea && this.Environment.GetRoom().ColdWallList.Count == 2)
            {
                v = 0;
            }

            value += v * v;

            return (UnderFloorHeatingCosts.Direction,
                k0 * multiplier,
                value * k0 * multiplier);
        }

        /// <summary>
        /// Gradient penalty between cold and non-cold blocks; every step before the final one gets
        /// the full weight.
        /// </summary>
        private (UnderFloorHeatingCosts constraint, float k, float cost) CalculateGradientCost(int step, List<SimulationBlock> cNodeColdArea, List<SimulationBlock> cNodeNonColdArea, float multiplier)
        {
            Space room = this.Environment.GetRoom();
            // More than two cold-wall corners means a second cold wall.
            bool hasSecondCold = room.GetWorldColdWallCornersList().Count > 2;
            List<Space> sortedBounds = room.GetColdWallSubSpaces(this.Environment.addedColdAreaSize);

            List<Vector3> corners = room.GetWorldCornersList();
            float value = 0;
            float k0 = this.GetK(UnderFloorHeatingCosts.Gradient);
            if (corners.Count > 0 && step == this.Environment.MaxControlSteps - 1) 
            {
                // Indexes 0 and 1 of the sub-spaces are read, so the list needs at least two
                // entries; a null one gives zero cost.
                if (sortedBounds[0] == null || sortedBounds[1] == null)
                {
                    return (UnderFloorHeatingCosts.Gradient, 
                        k0 * multiplier, 
                        0);
                }

                // No blocks at all gives the full weight.
                if (cNodeColdArea.Count == 0 && cNodeNonColdArea.Count == 0)
                {
                    return (UnderFloorHeatingCosts.Gradient, 
                        k0 * multiplier, 
                        k0 * multiplier * 1.0f);
                }

                // Cold sub-space present but no cold blocks gives half weight.
                if (sortedBounds[1] != null && cNodeColdArea.Count == 0)
                {
                    return (UnderFloorHeatingCosts.Gradient, 
                        k0 * multiplier, 
                        k0 * multiplier * 0.5f);
                }

                (Vector3 patternNodeDirection, Vector3 patternPerpendicularDirection) = cNodeColdArea.First().GetPatternDirection();

                if (sortedBounds[0] != null && sortedBounds[1] != null)
                {
                    // Adds 0.5 unless IsGradIncrease reports an increase along the final route for
                    // the cold sub-space.
                    value =
                        this.Environment.IsGradIncrease(this.Environment.FinalUFHRoute, sortedBounds[1]) ? 
                        0 : 
                        0.5f; // penalty
                }

                foreach (SimulationBlock node in cNodeNonColdArea)
                {
                    float vnode = 0;

                    (Vector3 dir1, Vector3 dir2) = node.GetPatternDirection();
                    // The non-cold direction is reversed before comparing, so a block flowing
                    // opposite to the cold direction is the one that matches.
                    dir1.Negate();

                    // AngleTo is converted from radians to degrees; within 45° adds 0.5.
                    if (dir1.AngleTo(patternNodeDirection) * 180 / Math.PI < 45)  // found dir corresponding to first cold line
                    {
                        vnode = 0.5f;
                    }

                    // A block matching both references still adds only 0.5.
                    if (hasSecondCold && dir1.AngleTo(patternPerpendicularDirection) * 180 / Math.PI < 45)  // found dir corresponding to second cold line
                    {
                        vnode = 0.5f;
                    }

                    value += vnode;
                }
            }
            else
            {
                value = 1;
            }

            return (UnderFloorHeatingCosts.Gradient, k0 * multiplier, value * k0 * multiplier);
        }

        /// <summary>
        /// Connection penalty for a child block: up to 0.5 for how far a cold-area connection lies
        /// from the wall's starting corner along the cold outline, plus up to 0.5 for how far the
        /// connection sits from a corner of the parent's outline.
        /// </summary>
        private (UnderFloorHeatingCosts constraint, float k, float cost) CalculateCornerConnectionCost(SimulationBlock cNode, SimulationBlock parentNode, float multiplier)
        {
            float value = 0;
            var k0 = this.GetK(UnderFloorHeatingCosts.CornerConnection);
            float threshold = 10;

            Vector3 connectionPos = cNode.ConnectionPointPosition;

            Space room = this.Environment.GetRoom();
            bool hasColdWall1 = room.GetWorldColdWallCornersList().Count > 0;


            room.GetWorldPoints();


            // The child is used when it is a cold block, otherwise the parent if that one is.
            SimulationBlock boundAddNode = null;
            if (cNode.SubSpaceIndex == 1)
                boundAddNode = cNode;
            else if (parentNode.SubSpaceIndex == 1)
                boundAddNode = parentNode;

            if (hasColdWall1 && boundAddNode != null)
            {
                Vector3 posAddNode = (Vector3)boundAddNode.Position.GetWorldValue();

                List<Vector3> cornersList = room.GetWorldColdWallCornersList();
                // The end corner is index 1, or index 2 when a second cold wall adds a third
                // corner.
                int indexOfEndWall = 1;
                if (cornersList.Count > 2)
                {
                    indexOfEndWall = 2;
                }

                Vector3 sizeSort;
                Vector3 sizeSort2;
                // sizeSort becomes the corner nearer to the cold block; ReverseFillDirection
                // switches it to the far one.
                if (posAddNode.DistanceTo(cornersList[0]) < posAddNode.DistanceTo(cornersList[indexOfEndWall]))
                {
                    sizeSort = cornersList[0];
                    sizeSort2 = cornersList[indexOfEndWall];
                }
                else
                {
                    sizeSort = cornersList[indexOfEndWall];
                    sizeSort2 = cornersList[0];
                }

                if(boundAddNode.PatternOptions.ReverseFillDirection == true)
                {
                    sizeSort = sizeSort2;
                }

                List<LineSegment3> boundsLines = room.GetShiftedLines(this.Environment.addedColdAreaSize);
                //------------we need starting point (if it is getShiftedLines). It is moved to closest point (this point should be touched by simulateBlock

                double minDistanceToCorner = double.MaxValue;

                Vector3 cornerStart = boundsLines.First().StartPoint;
                // Each shifted boundary line is moved into world coordinates, and its endpoint
                // nearest to sizeSort becomes cornerStart.
                for (int i = 0; i < boundsLines.Count; ++i)
                {
                    RigidTransformation3 transformation = room.GetNestedRigidTransformation();
                    Vector3 ps = new Vector3();
                    Vector3 pe = new Vector3();
                    LineSegment3 boundLine = boundsLines[i];
                    transformation.TransformPoint(ref boundLine.StartPoint, ref ps);
                    boundLine = boundsLines[i];
                    transformation.TransformPoint(ref boundLine.EndPoint, ref pe);
                    LineSegment3 line = new LineSegment3(ps, pe);
                    boundsLines[i] = line;

                    if (line.StartPoint.DistanceTo(sizeSort) < minDistanceToCorner)
                    {
                        minDistanceToCorner = line.StartPoint.DistanceTo(sizeSort);
                        cornerStart = line.StartPoint;
                    }

                    if (line.EndPoint.DistanceTo(sizeSort) < minDistanceToCorner)
                    {
                        minDistanceToCorner = line.EndPoint.DistanceTo(sizeSort);
                        cornerStart = line.EndPoint;
                    }
                }

                // Closed outline of sub-space 1, onto which both the start and the connection
                // point are projected.
                PolyLine3 coldArePoly = new PolyLine3(room.GetColdWallSubSpaces(this.Environment.addedColdAreaSize)[1].GetWorldPoints(), true);
                cornerStart = coldArePoly.ClosestPoint(cornerStart);

                LineSegment3 line1 = new LineSegment3(cornerStart, sizeSort);
                Vector3 connectionPoint = coldArePoly.ClosestPoint(connectionPos);

                List<Vector3> connectionPoints = new()
                {
                    cornerStart,
                    connectionPoint
                };

                (List<Vector3> result, List<double> resultDistances, double closestPoint, List<LineSegment3> lines) = coldArePoly.ClosestPointsAndDistancesAlongEdges(connectionPoints);

                List<double> distances = resultDistances;
                double halfArePLength = closestPoint;
                double totalDistance = coldArePoly.Edges.Sum(item => item.Length());

                double connectionDist = distances[1];

                double d;

                // A connection lying on the segment from the start to the corner counts as
                // distance zero.
                if (Extensions.GeometryExtensions.IsOnSegment(line1, connectionPoint, 0.001))
                {
                    d = 0;
                }
                else
                {
                    // A zero connection distance is replaced by halfArePLength before comparing.
                    if (connectionDist == 0)
                        connectionDist = halfArePLength;
                    
                    // The shorter of the two ways between connection and start.
                    double d1 = Math.Abs(connectionDist - distances[0]);
                    double d2 = halfArePLength - d1;
                    d = Math.Min(d1, d2);
                }

                // Gaps under 10 units count as zero.
                d = d < threshold ? 0 : d;
                // Normalised by half the outline length, squared and halved: perimeter 8000 and d
                // 1000 give 0.25, so 0.03125 is added.
                double value2 = d / (totalDistance / 2);
                value += (float)value2 * (float)value2 * 0.5f;
            }

            // second part of the costed function for corner connection
            // returns distance to the connection corner point
            Vector3 connectionCorner = GeometryExtensions.GetClosestPointOnPolygon(new PolyLine3(Space.GetSimplifiedPolygon(parentNode.PatternFilledAreaAsWorldCoords().Distinct().ToList()), true), connectionPos, out LineSegment3 closestLine);
            // 0 when the connection is at a corner of the parent's outline edge, 1 at that edge's
            // midpoint; squared and halved.
            double dist1 = Math.Min(closestLine.StartPoint.DistanceTo(connectionCorner), closestLine.EndPoint.DistanceTo(connectionCorner)) / (closestLine.Length() / 2);
            value += (float)dist1 * (float)dist1 * 0.5f;

            return (UnderFloorHeatingCosts.CornerConnection, k0 * multiplier, value * k0 * multiplier);
        }

        /// <summary>
        /// Gap penalty for a child block: how far its distance to the parent's outline differs from
        /// one fill spacing, plus a large extra for an invalid connection.
        /// </summary>
        private (UnderFloorHeatingCosts constraint, float k, float cost) CalculateGapCost(SimulationBlock cNode, SimulationBlock parentNode, float multiplier)
        {
            float value = 0;
            const float distanceThreshold = 10;
            var k0 = this.GetK(UnderFloorHeatingCosts.Gap);

            Space room = this.Environment.GetRoom();
            // A single cold wall makes this weight five times larger, and the larger value is also
            // the k returned.
            if(room.ColdWallList.Count == 1)
            {
                k0 *= 5;
            }

            Vector3 connectionPos = cNode.ConnectionPointPosition;
            Vector3 connectionCorner = GeometryExtensions.GetClosestPointOnPolygon(new PolyLine3(Space.GetSimplifiedPolygon(parentNode.PatternFilledAreaAsWorldCoords().Distinct().ToList()), true), connectionPos, out LineSegment3 _);
            // Example: spacing 150 and gap 200 give dist 50, dEnd 0.333 and floor(50 / 10) = 5, so
            // value 0.111 * 5 = 0.556; a deviation under 10 gives floor 0 and no cost.
            double dist = Math.Abs(room.TargetFillSpacing - connectionPos.DistanceTo(connectionCorner));
            double dEnd = dist / room.TargetFillSpacing;

            // The step factor is capped at 100.
            value += (float)dEnd * (float)dEnd * Math.Min((float)Math.Floor(dist / distanceThreshold), 100);

            if (!cNode.ConnectionPoint.IsValid)
            {
                // Adds k0 to value, and value is multiplied by k0 again below, so an invalid
                // connection costs k0 squared times the multiplier.
                value += k0;
            }

            return (UnderFloorHeatingCosts.Gap, k0 * multiplier, value * k0 * multiplier);
        }

        /// <summary>
        /// Fixed base weight for each cost kind; a kind not listed throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private float GetK(UnderFloorHeatingCosts costType) {
            switch (costType)
            {
                case UnderFloorHeatingCosts.PathToColdArea:
                    return 10000f;

                case UnderFloorHeatingCosts.FollowShortestPath:
                    return 50000f;

                case UnderFloorHeatingCosts.AreaFillStrict:
                    return 50000f;

                case UnderFloorHeatingCosts.ColdAreaFill:
                    return 50000f;

                case UnderFloorHeatingCosts.Direction:
                    return 500000f;

                case UnderFloorHeatingCosts.ColdAreaReduction:
                    return 100000f;

                case UnderFloorHeatingCosts.SmallestEdge:
                    return 10000f;

                case UnderFloorHeatingCosts.Gradient:
                    return 100000f;

                case UnderFloorHeatingCosts.CornerConnection:
                    return 30000f;

                case UnderFloorHeatingCosts.Gap:
                    return 4000f;

                case UnderFloorHeatingCosts.DistanceToColdWallCorner:
                    return 1000f;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Both branches give 0.5, so every weight is halved whatever the action type; step is not
        /// read.
        /// </summary>
        private float GetMultiplier(int step)
        {
            return this.actionType.IsSimulationBlockAction() ? 0.5f : 0.5f;
        }
    }
}
