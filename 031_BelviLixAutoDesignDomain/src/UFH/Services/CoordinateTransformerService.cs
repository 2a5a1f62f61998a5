/*
 * Maps points and direction vectors into another coordinate system. MathNet overloads take a
 * CoordinateSystem and return new values, handling 2D input by lifting it to z = 0, transforming,
 * then dropping Z. RigidTransformation3 overloads write into caller-supplied ref outputs or lists
 * instead. The class keeps no state.
 */
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using System.Collections.Generic;
using VectorMath = BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Services
{
    public class CoordinateTransformerService
    {
        public Point2D[] TransformToCoordinateSystem(CoordinateSystem cs, Point2D[] points)
        {
            var resultPoints = new List<Point2D>();
            for (int i = 0; i < points.Length; i++)
            {
                // For example, (2, 3) becomes (2, 3, 0); any Z the transform produces is
                // discarded, giving the projection onto the XY plane.
                var temp = new Point3D(points[i].X, points[i].Y, 0);
                temp = temp.TransformBy(cs);
                resultPoints.Add(new Point2D(temp.X, temp.Y));
            }
            return resultPoints.ToArray();
        }

        public Point2D TransformToCoordinateSystem(CoordinateSystem cs, Point2D point)
        {
            var temp = new Point3D(point.X, point.Y, 0);
            temp = temp.TransformBy(cs);
            return new Point2D(temp.X, temp.Y);
        }

        public Vector2D TransformToCoordinateSystem(CoordinateSystem cs, Vector2D dir)
        {
            var temp = new Vector3D(dir.X, dir.Y, 0);
            temp = temp.TransformBy(cs);
            return new Vector2D(temp.X, temp.Y);
        }

        public Point3D TransformToCoordinateSystem(CoordinateSystem cs, Point3D objectPoint)
        {
            return objectPoint.TransformBy(cs);
        }

        public void TransformToCoordinateSystem(in RigidTransformation3 cs, in Vector3 input, ref Vector3 output)
        {
            // Copies are needed because in parameters are read-only references and cannot be
            // passed as ref arguments.
            RigidTransformation3 transformationMatrix = cs;
            var vec = input;
            transformationMatrix.TransformPoint(ref vec, ref output);
        }

        public void RotateToCoordinateSystem(in RigidTransformation3 cs, in Vector3 input, ref Vector3 output)
        {
            RigidTransformation3 transformationMatrix = cs;
            var vec = input;
            // Calls TransformDirection where the overload above calls TransformPoint; it is
            // otherwise identical.
            transformationMatrix.TransformDirection(ref vec, ref output);
        }

        public void TransformToCoordinateSystem(in RigidTransformation3 cs, List<Vector3> input, List<Vector3> output)
        {
            Vector3 temp = new Vector3();
            // Earlier contents are discarded, so output ends with one result per input, in input
            // order.
            output.Clear();

            // Raising capacity first avoids growth while adding; an already larger output keeps
            // its capacity.
            if (output.Capacity < input.Capacity)
            {
                output.Capacity = input.Capacity;
            }
            foreach (var v in input)
            {
                var vec = v;
                RigidTransformation3 transformationMatrix = cs;
                transformationMatrix.TransformPoint(ref vec, ref temp);
                output.Add(temp);
            }
        }
    }
}
