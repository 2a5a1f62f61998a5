using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models.Base;

namespace BelviLix.AutoDesign.Math.Models
{
    /// <summary>
    ///     3-Dimensional integer value array.
    /// </summary>
    /// <seealso cref="BelviLix.AutoDesign.Math.Models.Base.IntVector" />
    /// <seealso cref="BelviLix.AutoDesign.Math.Interfaces.Models.IIntVector" />
    public class Int3 : IntVector, IInt3
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Int3" /> class.
        /// </summary>
        public Int3() : base(3)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Int3" /> class.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        public Int3(int x, int y, int z) : this()
        {
            // X, Y and Z go into base slots 0, 1 and 2.
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        ///     Gets or sets the x.
        /// </summary>
        /// <value>
        ///     The x.
        /// </value>
        public int X
        {
            // X is a view over slot 0 of the base storage.
            get => this[0];
            set => this[0] = value;
        }

        /// <summary>
        ///     Gets or sets the y.
        /// </summary>
        /// <value>
        ///     The y.
        /// </value>
        public int Y
        {
            // Y is a view over slot 1 of the base storage.
            get => this[1];
            set => this[1] = value;
        }

        /// <summary>
        ///     Gets or sets the z.
        /// </summary>
        /// <value>
        ///     The z.
        /// </value>
        public int Z
        {
            // Z is a view over slot 2 of the base storage.
            get => this[2];
            set => this[2] = value;
        }
    }
}
