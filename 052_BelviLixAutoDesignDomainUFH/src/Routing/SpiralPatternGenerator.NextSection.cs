/*
 * Feeds the spiral generator's output to the pattern director one section at a time.
 * GenerateNextSection prepares the generator on first use, then passes the buffered filled
 * boundary, obstacle boundary and return path to the director in that order. It then clears the
 * buffers, so each buffered section is delivered once. SimplifyShape thins polylines and reports
 * their shortest remaining edge, and checkCollision tests a route for self-crossings.
 */
using BelviLix.AutoDesign.Domain.Common;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math.Interfaces;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Vector3 = BelviLix.AutoDesign.Math.Models.Vector3;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    internal partial class SpiralPatternGenerator : IPatternGenerator
    {

        /// <summary>
        /// Splits the input into runs where each value is one more than the one before it, e.g.
        /// [1,2,3,7,8] gives [[1,2,3],[7,8]]; values out of order start new runs.
        /// </summary>
        private static List<List<int>> GroupConsecutiveNumbers(List<int> numbers)
        {
            var result = new List<List<int>>();

            if (numbers.Count == 0) return result;

            List<int> currentGroup = new List<int> { numbers[0] };

            for (int i = 1; i < numbers.Count; i++)
            {
                if (numbers[i] == numbers[i - 1] + 1)
                {
                    currentGroup.Add(numbers[i]);
                }
                else
                {
                    // Copied because currentGroup is cleared and reused for the next run; the
                    // final run is added as is, since nothing reuses it afterwards.
                    result.Add(new List<int>(currentGroup));
                    currentGroup.Clear();
                    currentGroup.Add(numbers[i]);
                }
            }

            result.Add(currentGroup);
            return result;
        }

        public bool GenerateNextSection()
        {
            if (_patternDirector == null)
                throw new InvalidOperationException("Initialization not done.");

            // Preparation is deferred to the first call made while prepared is false.
            if (prepared == false)
                PrepareGeneration();

            // If any buffer is empty the method returns false; because all three are cleared after
            // delivery, a repeat call with nothing newly buffered also returns false.
            if (_simplifiedFilledShape.Count > 0 && _simplifiedObstacleShape.Count > 0 && _returnPathPoints.Count > 0)
            {
                if (_patternOptions.ReverseFillDirection)
                {
                    // Reversed in place, so the director receives all three lists in opposite
                    // order.
                    _simplifiedFilledShape.Reverse();
                    _simplifiedObstacleShape.Reverse();
                    _returnPathPoints.Reverse();

                    _patternDirector.UpdateFilledBoundary(_simplifiedFilledShape);
                    _patternDirector.UpdateObstacleBoundary(_simplifiedObstacleShape);
                    _patternDirector.AddNewPatternSection(_returnPathPoints);
                }
                else
                {
                    _patternDirector.UpdateFilledBoundary(_simplifiedFilledShape);
                    _patternDirector.UpdateObstacleBoundary(_simplifiedObstacleShape);
                    _patternDirector.AddNewPatternSection(_returnPathPoints);
                }
                
                _simplifiedFilledShape.Clear();
                _simplifiedObstacleShape.Clear();
                _returnPathPoints.Clear();
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Lists of three or fewer points are left unchanged and double.MaxValue is returned;
        /// otherwise the list is rewritten in place, keeping its first and last points.
        /// </summary>
        public double SimplifyShape(ref List<Vector3> targetList)
        {
            double shortestEdgeLength = double.MaxValue;
            // try to reduce superfluous edges
            if (targetList.Count > 3)
            {
                List<Vector3> cleanPoints = new List<Vector3>();
                cleanPoints.Add(targetList[0]);
                Vector3 p1 = targetList[0];
                Vector3 p2 = targetList[1];
                var edge = new Vector3();
                var currentDirection = p2 - p1;
                currentDirection.Normalize();
                var nextEdge = new Vector3();
                for (int i = 2; i < targetList.Count; i++)
                {
                    edge = targetList[i];
                    nextEdge = edge - p2;
                    nextEdge.Normalize();

                    var samePointAgain = edge.ApproximatelyEquals(p2, 1);
                    // An absolute dot product within 0.0038 of 1 (a turn under about 5 degrees, or
                    // a reversal) drops p2, as does a near repeat of p2; e.g.
                    // (0,0),(1,0),(2,0),(2,5) keeps only (0,0),(2,0),(2,5) and returns 2.
                    if (System.Math.Abs(System.Math.Abs(nextEdge.DotProduct(currentDirection)) - 1) > 0.0038 && !samePointAgain) //dot = 1 means the same direction, so the point is dropped
                    {
                        cleanPoints.Add(p2);
                        // Direction changes only when a vertex is kept, so later points are
                        // compared against the last kept edge rather than the last small step.
                        currentDirection = nextEdge;
                    }

                    // p2 always advances, so dropped points still anchor the next edge direction.
                    p2 = edge;
                }

                cleanPoints.Add(targetList[targetList.Count - 1]);

                targetList.Clear();
                for (int i = 0; i < cleanPoints.Count; i++)
                {
                    targetList.Add(cleanPoints[i]);
                    if (i > 0)
                    {
                        // Lengths are measured between surviving neighbours, giving the shortest
                        // edge after simplification.
                        double length = cleanPoints[i - 1].DistanceTo(cleanPoints[i]);
                        if (length < shortestEdgeLength)
                        {
                            shortestEdgeLength = length;
                        }
                    }
                }
            }
            return shortestEdgeLength;
        }

        /// <summary>
        /// Returns true when two route edges meet at a point lying on both segments; fewer than
        /// three points, or exactly three, return false because the outer loop never runs.
        /// </summary>
        public bool checkCollision (List<Vector3> route)
        {
            if (route.Count < 3)
            {
                return false;
            }
            for (int i = 0; i < route.Count - 3; i++)
            {
                var edge1 = new LineSegment3(route[i], route[i+1]);
                for (int j = i+1; j < route.Count - 1; j++)
                {
                    Vector3 colPoint = new Vector3();
                    var edge2 = new LineSegment3(route[j], route[j+1]);
                    
                    if (edge1.LineIntersects(edge2, ref colPoint))
                    {
                        // Excluding route[j] ignores the vertex shared with the adjacent edge (j =
                        // i+1), where consecutive segments always meet.
                        if (!colPoint.ApproximatelyEquals(route[j]) &&
                            edge1.IsOnSegment(colPoint) &&
                            edge2.IsOnSegment(colPoint))
                            return true;
                    }
                }
            }
            return false;
        }

        //function to remove elements in the list from position [startIndex] , remove as much as [numToRemove] in to the list  
        private static void RemoveItemsFromCircularList(ref List<Vector3> list, int startIndex, int numToRemove)
        {
            int n = list.Count;

            // Use a HashSet to track indices to remove
            HashSet<int> indicesToRemove = new HashSet<int>();

            // Add the target index and the next numToRemove indices (circularly)
            for (int i = 0; i < numToRemove; i++)
            {
                // Indices wrap, e.g. n=5, startIndex 3, numToRemove 3 gives 3, 4 and 0; the set
                // absorbs repeats when numToRemove exceeds n, and an empty list with any removal
                // throws on the modulo by zero.
                int indexToRemove = (startIndex + i) % n;
                indicesToRemove.Add(indexToRemove);
            }

            // Remove elements based on indices
            list = list
                .Where((item, index) => !indicesToRemove.Contains(index))
                .ToList();
        }
    }
}
