/*
 * Applies coordinate systems and rigid transformations to points, directions and lists of points.
 * The MathNet overloads lift 2D input to z = 0, transform it in 3D and drop Z again. The
 * RigidTransformation3 overloads write into outputs that the caller supplies.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Domain.Common.Services
{
    /// <summary>
    /// Service class to get transformed points and directions.
    /// </summary>
    public class CoordinateTransformerService
    {
        public Point2D[] TransformToCoordinateSystem(CoordinateSystem cs, Point2D[] points)
        {
            List<Point2D> transformedPoints = new List<Point2D>();
            for (int i = 0; i < points.Length; i++)
            {
                // Any Z that the transformation produces is discarded when the result is cut back
                // to 2D.
                Point3D p = new Point3D(points[i].X, points[i].Y, 0.0);
                p = p.TransformBy(cs);
                transformedPoints.Add(new Point2D(p.X, p.Y));
            }

            return transformedPoints.ToArray();
        }

        public Point2D TransformToCoordinateSystem(CoordinateSystem cs, Point2D point)
        {
            Point3D p = new Point3D(point.X, point.Y, 0.0);
            p = p.TransformBy(cs);
            return new Point2D(p.X, p.Y);
        }

        public Vector2D TransformToCoordinateSystem(CoordinateSystem cs, Vector2D dir)
        {
            Vector3D v = new Vector3D(dir.X, dir.Y, 0);
            v = v.TransformBy(cs);
            return new Vector2D(v.X, v.Y);
        }

        public Point3D TransformToCoordinateSystem(CoordinateSystem cs, Point3D objectPoint)
        {
            return objectPoint.TransformBy(cs);
        }

        public void TransformToCoordinateSystem(in RigidTransformation3 cs, in Vector3 input, ref Vector3 output)
        {
            // An in parameter is read-only and cannot be passed by ref, so the transformation and
            // the input are copied to locals that TransformPoint can take.
            RigidTransformation3 readOnlyCs = cs;
            Vector3 readOnlyInput = input;
            readOnlyCs.TransformPoint(ref readOnlyInput, ref output);
        }

        public void RotateToCoordinateSystem(in RigidTransformation3 cs, in Vector3 input, ref Vector3 output)
        {
            RigidTransformation3 readOnlyCs = cs;
            Vector3 readOnlyInput = input;
            readOnlyCs.TransformDirection(ref readOnlyInput, ref output);
        }

        public void TransformToCoordinateSystem(in RigidTransformation3 cs, List<Vector3> input, List<Vector3> output)
        {
            Vector3 newPoint = new();
            // Output is cleared first, so it must not be the same list as input, or both would end
            // up empty. Its capacity is raised to input's so adding does not regrow it.
            output.Clear();
            if (output.Capacity < input.Capacity)
            {
                output.Capacity = input.Capacity;
            }
            
            foreach (Vector3 p in input)
            {
                Vector3 convertPoint = p;
                RigidTransformation3 readOnlyCs = cs;
                // newPoint serves as scratch for every element, and each result is added right
                // after it is written.
                readOnlyCs.TransformPoint(ref convertPoint, ref newPoint);
                output.Add(newPoint);
            }
        }
    }
}
