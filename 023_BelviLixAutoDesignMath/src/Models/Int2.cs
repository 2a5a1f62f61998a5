using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models.Base;

namespace BelviLix.AutoDesign.Math.Models
{
    /// <summary>
    ///     2-dimensional integer value array.
    /// </summary>
    /// <seealso cref="BelviLix.AutoDesign.Math.Models.Base.IntVector" />
    /// <seealso cref="BelviLix.AutoDesign.Math.Interfaces.Models.IIntVector" />
    public class Int2 : IntVector, IInt2
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Int2" /> class.
        /// </summary>
        public Int2() : base(2)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Int2" /> class.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public Int2(int x, int y) : this()
        {
            // X maps to slot 0 and Y to slot 1 of the base storage.
            X = x;
            Y = y;
        }

        /// <summary>
        ///     Gets or sets the x.
        /// </summary>
        /// <value>
        ///     The x.
        /// </value>
        public int X
        {
            // X reads and writes the base slot 0 directly, so both views always agree.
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
            get => this[1];
            set => this[1] = value;
        }
    }
}
