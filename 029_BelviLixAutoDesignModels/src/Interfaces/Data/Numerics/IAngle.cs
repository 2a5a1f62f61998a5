/*
 * An angle stored as a value in given units, also readable in degrees or radians.
 */
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Numerics
{
    public interface IAngle
    {
        double Value { get; }

        AngleUnits Units { get; }

        double ValueInDegrees { get; }

        double ValueInRadians { get; }
    }
}
