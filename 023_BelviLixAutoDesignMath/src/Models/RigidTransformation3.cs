/*
 * Holds a rigid transform as a row-major rotation plus a translation, applied as R·p + t to points
 * and R·d to directions. TransformBy composes two transforms and Invert reverses one. Both change
 * the struct in place, so calling them on a copy leaves the original unchanged.
 */
using System;
using System.Runtime.CompilerServices;

namespace BelviLix.AutoDesign.Math.Models
{
    public struct RigidTransformation3
    {
        public Vector3 Translation;
        public RotationMatrix3 Rotation;


        /// <summary>
        /// IdentityMatrix3 fills in the identity rows after the rotation is default-constructed.
        /// </summary>
        public void IdentityTransformation()
        {
            Translation = new Vector3();
            Rotation = new RotationMatrix3();
            Rotation.IdentityMatrix3();
        }

        public RigidTransformation3(Vector3 translation, RotationMatrix3 rotation)
        {
            this.Translation = translation;
            this.Rotation = rotation;
        }

        /// <summary>
        /// Inverts the rotation first so that the translation is rotated by the inverted matrix
        /// before it is negated; reversing these steps would rotate by the original matrix. The
        /// rotation's Invert is a transpose, so the result is a true inverse only for orthonormal
        /// rotations.
        /// </summary>
        public void Invert()
        {
            this.Rotation.Invert();
            Translation.RotateRotationMatrix(Rotation);
            Translation.Negate();
        }

        /// <summary>
        /// Replaces this with the transform that applies this first and other second. The new
        /// rotation is other's rotation times this one's. The new translation is other's rotation
        /// applied to this translation, plus other's translation. All twelve values go into locals
        /// before any field is written, because each one reads the old rows. Example: if this
        /// translates by (1,0,0) and other rotates 90° about Z with rows (0,-1,0), (1,0,0),
        /// (0,0,1), the combined translation is (0,1,0).
        /// </summary>
        public void TransformBy(in RigidTransformation3 other)
        {
            double newRow0X = other.Rotation.row0.X * this.Rotation.row0.X + other.Rotation.row0.Y * this.Rotation.row1.X + other.Rotation.row0.Z * this.Rotation.row2.X;
            double newRow0Y = other.Rotation.row0.X * this.Rotation.row0.Y + other.Rotation.row0.Y * this.Rotation.row1.Y + other.Rotation.row0.Z * this.Rotation.row2.Y;
            double newRow0Z = other.Rotation.row0.X * this.Rotation.row0.Z + other.Rotation.row0.Y * this.Rotation.row1.Z + other.Rotation.row0.Z * this.Rotation.row2.Z;
            double newTranslation0X = other.Rotation.row0.X * this.Translation.X + other.Rotation.row0.Y * this.Translation.Y + other.Rotation.row0.Z * this.Translation.Z + other.Translation.X;
            double newRow1X = other.Rotation.row1.X * this.Rotation.row0.X + other.Rotation.row1.Y * this.Rotation.row1.X + other.Rotation.row1.Z * this.Rotation.row2.X;
            double newRow1Y = other.Rotation.row1.X * this.Rotation.row0.Y + other.Rotation.row1.Y * this.Rotation.row1.Y + other.Rotation.row1.Z * this.Rotation.row2.Y;
            double newRow1Z = other.Rotation.row1.X * this.Rotation.row0.Z + other.Rotation.row1.Y * this.Rotation.row1.Z + other.Rotation.row1.Z * this.Rotation.row2.Z;
            double newTranslation1X = other.Rotation.row1.X * this.Translation.X + other.Rotation.row1.Y * this.Translation.Y + other.Rotation.row1.Z * this.Translation.Z + other.Translation.Y;
            double newRow2X = other.Rotation.row2.X * this.Rotation.row0.X + other.Rotation.row2.Y * this.Rotation.row1.X + other.Rotation.row2.Z * this.Rotation.row2.X;
            double newRow2Y = other.Rotation.row2.X * this.Rotation.row0.Y + other.Rotation.row2.Y * this.Rotation.row1.Y + other.Rotation.row2.Z * this.Rotation.row2.Y;
            double newRow2Z = other.Rotation.row2.X * this.Rotation.row0.Z + other.Rotation.row2.Y * this.Rotation.row1.Z + other.Rotation.row2.Z * this.Rotation.row2.Z;
            double newTranslation2X = other.Rotation.row2.X * this.Translation.X + other.Rotation.row2.Y * this.Translation.Y + other.Rotation.row2.Z * this.Translation.Z + other.Translation.Z;

            this.Rotation.row0.X = newRow0X;
            this.Rotation.row0.Y = newRow0Y;
            this.Rotation.row0.Z = newRow0Z;
            this.Rotation.row1.X = newRow1X;
            this.Rotation.row1.Y = newRow1Y;
            this.Rotation.row1.Z = newRow1Z;
            this.Rotation.row2.X = newRow2X;
            this.Rotation.row2.Y = newRow2Y;
            this.Rotation.row2.Z = newRow2Z;

            this.Translation.X = newTranslation0X;
            this.Translation.Y = newTranslation1X;
            this.Translation.Z = newTranslation2X;
        }

        /// <summary>
        /// Example: an identity rotation with translation (1,2,3) maps (1,0,0) to (2,2,3).
        /// </summary>
        public void TransformPoint(in Vector3 input, ref Vector3 output)
        {
            output.X = this.Translation.X + this.Rotation.row0.DotProduct(input);
            output.Y = this.Translation.Y + this.Rotation.row1.DotProduct(input);
            output.Z = this.Translation.Z + this.Rotation.row2.DotProduct(input);
        }

        /// <summary>
        /// Applies only the rotation, because shifting a direction vector would change it.
        /// </summary>
        public void TransformDirection(in Vector3 input, ref Vector3 output)
        {
            output.X = this.Rotation.row0.DotProduct(input);
            output.Y = this.Rotation.row1.DotProduct(input);
            output.Z = this.Rotation.row2.DotProduct(input);
        }
    }
}
