/*
 * Stores a 3×3 rotation as three row vectors, builds one from an axis and an angle, and inverts it
 * by transposing in place.
 */
using System;

namespace BelviLix.AutoDesign.Math.Models
{
    public struct RotationMatrix3
    {
        public Vector3 row0;
        public Vector3 row1;
        public Vector3 row2;

        public void IdentityMatrix3()
        {
            this.row0 = new Vector3(1.0, 0.0, 0.0);
            this.row1 = new Vector3(0.0, 1.0, 0.0);
            this.row2 = new Vector3(0.0, 0.0, 1.0);
        }

        // https://en.wikipedia.org/wiki/Rotation_matrix#Rotation_matrix_from_axis_and_angle
        public RotationMatrix3(double angleRadians, Vector3 unitAxis)
        {
            // The axis must already have unit length, since nothing here normalises it. Example:
            // angle π/2 about (0,0,1) gives rows (0,-1,0), (1,0,0) and (0,0,1), which turn (1,0,0)
            // into (0,1,0).
            double a = unitAxis.X;
            double b = unitAxis.Y;
            double c = unitAxis.Z;
            double cosAngle = System.Math.Cos(angleRadians);
            double sinAngle = System.Math.Sin(angleRadians);

            this.row0 = new Vector3(
                cosAngle + a * a * (1.0 - cosAngle),
                a * b * (1.0 - cosAngle) - c * sinAngle,
                a * c * (1.0 - cosAngle) + b * sinAngle
                );

            this.row1 = new Vector3(
                b * a * (1.0 - cosAngle) + c * sinAngle,
                cosAngle + b * b * (1.0 - cosAngle),
                b * c * (1.0 - cosAngle) - a * sinAngle
                );

            this.row2 = new Vector3(
                c * a * (1.0 - cosAngle) - b * sinAngle,
                c * b * (1.0 - cosAngle) + a * sinAngle,
                cosAngle + c * c * (1.0 - cosAngle)
                );
        }

        // https://en.wikipedia.org/wiki/Orthogonal_matrix
        public void Transpose()
        {
            // Swaps the three off-diagonal pairs through one temporary and leaves the diagonal
            // untouched.
            double temp = this.row0.Y;
            this.row0.Y = this.row1.X;
            this.row1.X = temp;

            temp = this.row0.Z;
            this.row0.Z = this.row2.X;
            this.row2.X = temp;

            temp = this.row1.Z;
            this.row1.Z = this.row2.Y;
            this.row2.Y = temp;
        }

        // https://en.wikipedia.org/wiki/Orthogonal_matrix
        public void Invert()
        {
            // A transpose equals the inverse only while the rows stay orthonormal, as the rows of
            // an unscaled rotation do.
            this.Transpose();
        }
    }
}
