/*
 * A labeled object that also has geometry.
 */
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;

namespace BelviLix.AutoDesign.Models.Interfaces
{
    public interface ISpaceObjectBase : ILabeledObjectBase
    {
        IGeometry Geometry { get; }
    }
}
