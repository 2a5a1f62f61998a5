/*
 * Bundles geometry conversion settings: angle reference and polygon smoothing.
 */
using BelviLix.AutoDesign.Domain.Common.Enums;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public struct GeometryConversionOptions
    {
        /// <summary>
        /// default(GeometryConversionOptions) and array elements bypass this constructor and get
        /// zeroed fields instead.
        /// </summary>
        public GeometryConversionOptions()
        {
            AngleCalculationMethod = AngleReference.LongestEdge;
            SmoothenPolygon = false;
            SmootheningThreshold = 0;
        }

        public AngleReference AngleCalculationMethod { get; set; }
        public bool SmoothenPolygon { get; set; }
        public double SmootheningThreshold { get; set; }
    }
}
