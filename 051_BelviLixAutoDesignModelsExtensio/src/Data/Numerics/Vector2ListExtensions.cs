/*
 * Signed polygon area and a clockwise test for lists of IVector2<double>, using the same shoelace
 * sum and sign rule as the Vector2 list methods in Vector2Extensions: a negative area counts as
 * clockwise.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Models.Extensions.Data.Numerics
{
    public static class Vector2ListExtensions
    {
        public static double SignedPolygonArea(this List<IVector2<double>> pointsList)
        {
            var numberOfPoints = pointsList.Count;
            var xList = pointsList.Select(p => p.X).ToArray();
            var yList = pointsList.Select(p => p.Y).ToArray();

            // Get the areas.
            var area = 0.0;
            var j = numberOfPoints - 1;
            for (var i = 0; i < numberOfPoints; i++)
            {
                // Each term covers the edge from the previous point, wrapping from the last point
                // to the first; lists of fewer than three points sum to 0.
                area += (xList[j] - xList[i]) * (yList[j] + yList[i]);
                j = i;
            }

            return area / 2;
        }
        
        public static bool ArePointsClockWise(this List<IVector2<double>> pointsList)
        {
            return pointsList.SignedPolygonArea() < 0;
        }
    }
}
