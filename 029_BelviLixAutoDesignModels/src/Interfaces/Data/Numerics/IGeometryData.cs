/*
 * Base of geometry data, which carries its own geometry kind.
 */
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Numerics
{
    public interface IGeometryData
    {
        GeometryType Type { get; }
    }
}
