using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;

namespace BelviLix.AutoDesign.Models.Preparations.Models
{
    /// <summary>
    /// An edge direction of the reference geometry, its angle (0..180 degrees) and its weight.
    /// </summary>
    public class WeightedDirection
    {
        public IVector2<double> Direction { get; set; }

        public Angle Angle { get; set; }

        public double Weight { get; set; }
    }
}
