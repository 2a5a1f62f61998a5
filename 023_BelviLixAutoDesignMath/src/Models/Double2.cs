using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models.Base;

namespace BelviLix.AutoDesign.Math.Models
{
    /// <summary>
    ///     2-D double value array.
    /// </summary>
    /// <seealso cref="BelviLix.AutoDesign.Math.Models.Base.DoubleVector" />
    /// <seealso cref="BelviLix.AutoDesign.Math.Interfaces.Models.IDoubleVector" />
    public class Double2 : DoubleVector, IDouble2
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Double2" /> class.
        /// </summary>
        public Double2() : base(2)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Double2" /> class.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public Double2(double x, double y) : this()
        {
            // Components are stored through the base indexer: X at index 0, Y at index 1.
            X = x;
            Y = y;
        }

        /// <summary>
        ///     Gets or sets the x.
        /// </summary>
        /// <value>
        ///     The x.
        /// </value>
        public double X
        {
            // X is a view over slot 0 of the base storage, not a separate field.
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
            // Y is a view over slot 1 of the base storage.
            get => this[1];
            set => this[1] = value;
        }
    }
}
