using System;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models.Base;

namespace BelviLix.AutoDesign.Math.Models
{
    /// <summary>
    ///     Double value vector with 3 dimensions.
    /// </summary>
    /// <seealso cref="BelviLix.AutoDesign.Math.Models.Base.DoubleVector" />
    /// <seealso cref="BelviLix.AutoDesign.Math.Interfaces.Models.IDoubleVector" />
    public class Double3 : DoubleVector, IDouble3, ICloneable
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Double3" /> class.
        /// </summary>
        public Double3() : base(3)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Double3" /> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        public Double3(double x, double y, double z) : this()
        {
            // The setters already write into slots 0 to 2, so the later indexer writes store the
            // same values again.
            X = x;
            Y = y;
            Z = z;
            this[0] = X;
            this[1] = Y;
            this[2] = Z;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Double3" /> class.
        /// </summary>
        /// <param name="double3">The double3.</param>
        public Double3(IDouble3 double3) : this()
        {
            // The source is read through its X, Y and Z properties; a null source throws on the
            // first read.
            X = double3.X;
            Y = double3.Y;
            Z = double3.Z;
            this[0] = X;
            this[1] = Y;
            this[2] = Z;
        }

        /// <summary>
        ///     Gets or sets the x.
        /// </summary>
        /// <value>
        ///     The x.
        /// </value>
        public double X
        {
            // X, Y and Z are views over slots 0, 1 and 2 of the base storage.
            get => this[0];
            set => this[0] = value;
        }

        /// <summary>
        ///     Gets or sets the y.
        /// </summary>
        /// <value>
        ///     The y.
        /// </value>
        public double Y
        {
            get => this[1];
            set => this[1] = value;
        }

        /// <summary>
        ///     Gets or sets the z.
        /// </summary>
        /// <value>
        ///     The z.
        /// </value>
        public double Z
        {
            get => this[2];
            set => this[2] = value;
        }

        /// <summary>
        ///     Returns a copy of the Double3 object.
        /// </summary>
        /// <returns>
        ///     A copy of the object.
        /// </returns>
        /// <inheritdoc />
        public object Clone()
        {
            // The clone gets its own storage, so changes to it do not reach this instance.
            return new Double3(X, Y, Z);
        }
    }
}
