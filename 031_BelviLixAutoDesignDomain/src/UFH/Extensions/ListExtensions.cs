using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;
using System.Linq;
using static BelviLix.AutoDesign.Domain.Common.Extensions.GeometryExtensions;

namespace BelviLix.AutoDesign.Domain.Common.Extensions;

public static class ListExtensions
{
    /// <summary>
    /// Copies the values of another list into an existing list preserving list references
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="listA"></param>
    /// <param name="listB"></param>
    public static void CopyFrom<T>(this List<T> listA, List<T> listB)
    {
        // Elements are overwritten in place and the tail trimmed, so listA stays the same object
        // for every holder of the reference. An empty listB clears listA.
        int numExistingElems = listA.Count;
        int numElemsToAdd = listB.Count;
        for (int i = 0; i < numElemsToAdd; i++)
        {
            if (i >= numExistingElems)
            {
                listA.Add(listB[i]);
            }
            else
            {
                listA[i] = listB[i];
            }
        }
        // Runs only when listA was longer; e.g. 5 existing and 3 copied removes 2 items starting
        // at index 3.
        if (numExistingElems > numElemsToAdd)
        {
            int numElemsToRemove = (numExistingElems - numElemsToAdd);
            listA.RemoveRange(numElemsToAdd, numElemsToRemove);
        }

    }

    /// <summary>
    /// Returns closes point of given list from a reference point
    /// </summary>
    /// <param name="lstPoints"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    public static Point2D? GetClosestPoint(this List<Point2D> lstPoints, Point2D p)
    {
        int closestPointIndex = 0;
        // An empty list yields null rather than index -1 from FindClosestIndex.
        if (lstPoints.Count == 0)
            return default(Point2D?);
        else
        {
            closestPointIndex = FindClosestIndex(lstPoints, p);
            return lstPoints[closestPointIndex];
        }
    }

    /// <summary>
    /// Finds closes point index of given list from a reference point
    /// </summary>
    /// <param name="pointArr"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    public static int FindClosestIndex(this List<Point2D> pointArr, Point2D p)
    {
        // Stays -1 for an empty list, so callers must check before indexing. Ties keep the first
        // point because the comparison is strict.
        int closestPointIndex = -1;
        float minDistance = float.MaxValue;
        for (int i = 0; i < pointArr.Count; i++)
        {
            // Distances are narrowed to float, so points closer together than float precision
            // count as equal and the earlier one wins.
            float dist = (float)p.DistanceTo(pointArr[i]);
            if (minDistance > dist)
            {
                minDistance = dist;
                closestPointIndex = i;
            }
        }
        return closestPointIndex;
    }

    /// <summary>
    /// Removes any extra middle points on a polyline segments
    /// </summary>
    /// <param name="lstPoints"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static List<Point2D> SimplifyRoute(this List<Point2D> lstPoints, float tolerance = 1E-4f)
    {
        var simplifiedPoints = new List<Point2D>();

        for (int i = 0; i < lstPoints.Count; i++)
        {
            var currentPoint = lstPoints[i];

            // The first two points are always kept, because a direction needs two anchors.
            if (simplifiedPoints.Count < 2)
            {
                simplifiedPoints.Add(currentPoint);
                continue;
            }

            // A repeated point gives a zero-length vector here; normalizing it does not produce a
            // usable direction, so callers should pass routes without consecutive duplicates.
            var previousDir = (simplifiedPoints[simplifiedPoints.Count - 2].VectorTo(simplifiedPoints.Last())).Normalize();
            var currentDir = (simplifiedPoints.Last().VectorTo(currentPoint)).Normalize();

            // A dot product of 1 means the same heading, so the last point is a collinear middle
            // point and is replaced. A reversal (dot -1) is kept as a corner.
            if (System.Math.Abs(previousDir.DotProduct(currentDir) - 1) < tolerance)
                simplifiedPoints[^1] = currentPoint;
            else
                simplifiedPoints.Add(currentPoint);
        }

        return simplifiedPoints;
    }

    public static List<Vector3> SimplifyRoute(this List<Vector3> lstPoints, float tolerance = 1E-4f)
    {
        var simplifiedPoints = new List<Vector3>();

        for (int i = 0; i < lstPoints.Count; i++)
        {
            var currentPoint = lstPoints[i];

            if (simplifiedPoints.Count < 2)
            {
                simplifiedPoints.Add(currentPoint);
                continue;
            }

            // Same rule as the Point2D overload, but the vectors are normalized in place before
            // the dot product.
            var previousDir = simplifiedPoints.Last() - simplifiedPoints[simplifiedPoints.Count - 2];
            previousDir.Normalize();
            var currentDir = (currentPoint - simplifiedPoints.Last());
            currentDir.Normalize();

            if (System.Math.Abs(previousDir.DotProduct(currentDir) - 1) < tolerance)
                simplifiedPoints[^1] = currentPoint;
            else
                simplifiedPoints.Add(currentPoint);
        }

        return simplifiedPoints;
    }

    /// <summary>
    /// SimplifyRoute for a closed ring given without its closing point: collinear runs are merged,
    /// and so is a run that passes through the first point, so every kept point is a corner.
    /// </summary>
    public static List<Vector3> GetSimplifiedPolygon(this List<Vector3> polyPoints, float tolerance = 1E-4f)
    {
        var simplifiedPoints = polyPoints.SimplifyRoute(tolerance);

        while (simplifiedPoints.Count > 3 && IsStraightThrough(simplifiedPoints[^1], simplifiedPoints[0], simplifiedPoints[1], tolerance))
            simplifiedPoints.RemoveAt(0);

        while (simplifiedPoints.Count > 3 && IsStraightThrough(simplifiedPoints[^2], simplifiedPoints[^1], simplifiedPoints[0], tolerance))
            simplifiedPoints.RemoveAt(simplifiedPoints.Count - 1);

        return simplifiedPoints;
    }

    private static bool IsStraightThrough(Vector3 previous, Vector3 current, Vector3 next, float tolerance)
    {
        var previousDir = current - previous;
        previousDir.Normalize();
        var currentDir = next - current;
        currentDir.Normalize();

        return System.Math.Abs(previousDir.DotProduct(currentDir) - 1) < tolerance;
    }

    /// <summary>
    /// Checks if line segments cross each other
    /// </summary>
    /// <param name="segments"></param>
    public static (bool, int) FindSelfIntersectionsOfPolyLine(this List<LineSegment2D> segments)
    {
        bool selfIntersects = false;
        int intersectionIndex = 0;

        // Only segment i and segment i+2 are compared, so this covers crossings between segments
        // one apart. Lists of three or fewer segments always report no intersection.
        if (segments.Count > 3)
        {
            for (int i = 0; i < segments.Count - 2; i++)
            {
                var seg1 = segments[i];
                var seg2 = segments[i + 2];

                if (seg1.CheckIntersectWithLineSegment(seg2))
                {
                    selfIntersects = true;
                    // Only the first hit is reported; an index of 0 is meaningful only when the
                    // flag is true.
                    intersectionIndex = i;
                    break;
                }
            }
        }

        return (selfIntersects, intersectionIndex);
    }

    public static List<Vector3> MapToClosestPoints(this List<Vector3> originalList, List<Vector3> targetList)
    {
        // Copied so the result has the same length and order as originalList, with each entry
        // replaced by its nearest target.
        var newList = originalList.ToList();

        for (var i = 0; i < originalList.Count; i++)
        {
            double minDistance = double.MaxValue;
            // If targetList is empty, indexing target 0 throws.
            int minIndex = 0;
            for (var j = 0; j < targetList.Count; j++)
            {
                var dist = targetList[j].DistanceTo(originalList[i]);
                if (dist < minDistance)
                {
                    minDistance = dist;
                    minIndex = j;
                }
            }

            newList[i] = targetList[minIndex];
        }

        return newList;
    }

    public static bool ArePointsClockWise(this List<Vector3> pointsList)
    {
        return pointsList.Cast<IVector3<double>>().ToList().ArePointsClockWise();
    }

    /// <summary>
    /// Determines if the points in a List are clockwise or counter-clockwise. Returns true, if clockwise.
    /// </summary>
    /// <param name="pointsList"></param>
    /// <returns></returns>
    public static bool ArePointsClockWise(this List<IVector3<double>> pointsList)
    {
        // This relies on the sign convention of SignedPolygonArea; the Z coordinate is ignored.
        return pointsList.SignedPolygonArea() < 0;
    }

    /// <summary>
    /// Calculates the signed area of a closed polygon. If the area is negative, the polygon is clockwise. If positive, counter-clockwise.
    /// </summary>
    /// <param name="pointsList"></param>
    /// <returns></returns>
    public static double SignedPolygonArea(this List<IVector3<double>> pointsList)
    {
        int n = pointsList.Count;
        var x = pointsList.Select(p => p.X).ToArray();
        var y = pointsList.Select(p => p.Y).ToArray();

        double area = 0;
        // i starts at the last vertex, so the closing edge from last to first is included without
        // a modulo.
        for (int i = n - 1, j = 0; j < n; i = j++) // easier coding of modulo indexing
            area += (x[i] - x[j]) * (y[i] + y[j]);
        return area / 2.0;
    }

    /// <summary>
    /// Creates a list with the elements of the original list in reversed order.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <returns></returns>
    public static List<T> CreateReversedOrderList<T>(this List<T> list)
    {
        var newList = new List<T>();

        var preIndex = 0;
        for (var i = 0; i < list.Count; i++)
        {
            // The first step wraps from 0 to the last index, so [a,b,c] becomes [c,b,a].
            preIndex = PrePointID(preIndex, list.Count);
            newList.Add(list[preIndex]);
        }

        return newList;
    }

    public static int GetClosestPointIndex(this List<Vector3> points, Vector3 refPoint)
    {
        int closestPointIndex = -1;
        float minDistance = float.MaxValue;
        for (int i = 0; i < points.Count; i++)
        {
            float dist = (float)points[i].DistanceTo(refPoint);
            if (dist < minDistance)
            {
                minDistance = dist;
                closestPointIndex = i;
            }
        }
        return closestPointIndex;
    }

    /// <summary>
    /// Wraps indices at or above Count. A negative index stays negative because % keeps the sign,
    /// and an empty list throws DivideByZeroException.
    /// </summary>
    public static int GetSafeIndex<T>(this List<T> list, int index)
    {
        return index % list.Count;
    }

    public static T GetItemAtSafe<T>(this List<T> list, int index)
    {
        return list[index % list.Count];
    }

    private static int PrePointID(int index, int polygonNodesLength)
    {
        // Steps one index back with wrap-around to the end.
        int id = index - 1;
        if (id < 0)
            id = polygonNodesLength - 1;
        return id;
    }
}
