/*
 * Stores an angle as a raw number plus its unit, and adds, subtracts, scales and converts it. The
 * unit is serialized as text through UnitsStr, because Units itself is ignored by the serializer.
 * Sum and Subtract convert the right operand into the left operand's unit, and the operators only
 * forward to them. Equality compares the stored number and unit as they are, with no conversion.
 */
using System;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    [DataContract(Namespace = "")]
    public struct Angle : IAngle, IEquatable<IAngle>
    {
        public Angle(double value, AngleUnits units)
        {
            Value = value;
            Units = units;
        }

        /// <summary>
        /// The float is widened to double as its exact binary value, so 0.1f is stored as about
        /// 0.10000000149 rather than 0.1.
        /// </summary>
        public Angle(float value, AngleUnits units)
        {
            Value = value;
            Units = units;
        }

        public static double PI => 3.14159265358979323846d;

        /// <summary>
        /// Serialized under the name "Angle". The private setter leaves the constructors as the
        /// only code here that assigns it.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Angle")]
        public double Value { get; private set; }

        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Units")]
        public string UnitsStr
        {
            get => Units.ToString();
            // Parsing ignores case, so "degree" maps to Degree. Null or text that doesn't parse
            // falls back to Radians instead of failing.
            set => Units = Enum.TryParse(value, true, out AngleUnits unit) ? unit : AngleUnits.Radians;
        }

        [IgnoreDataMember]
        public AngleUnits Units { get; set; }

        /// <summary>
        /// Any unit other than Degree is treated as radians and converted; for example, a Value of
        /// π in Radians gives 180.
        /// </summary>
        public double ValueInDegrees => Units == AngleUnits.Degree ? Value : ToDegrees(Value);

        public double ValueInRadians => Units == AngleUnits.Radians ? Value : ToRadians(Value);

        /// <summary>
        /// The result keeps a's unit and b is converted into it: 90° + π/2 rad gives 90 + 180 =
        /// 180°. A unit other than Radians or Degree on either side throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Angle Sum(Angle a, Angle b)
        {
            switch (a.Units)
            {
                case AngleUnits.Radians:
                    switch (b.Units)
                    {
                        case AngleUnits.Radians:
                            return new Angle(a.Value + b.Value, AngleUnits.Radians);
                        case AngleUnits.Degree:
                            return new Angle(a.Value + ToRadians(b.Value), AngleUnits.Radians);
                        default:
                            break;
                    }

                    break;
                case AngleUnits.Degree:
                    switch (b.Units)
                    {
                        case AngleUnits.Radians:
                            return new Angle(a.Value + ToDegrees(b.Value), AngleUnits.Degree);
                        case AngleUnits.Degree:
                            return new Angle(a.Value + b.Value, AngleUnits.Degree);
                        default:
                            break;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            throw new ArgumentOutOfRangeException();
        }

        public static Angle Subtract(Angle a, Angle b)
        {
            switch (a.Units)
            {
                case AngleUnits.Radians:
                    switch (b.Units)
                    {
                        case AngleUnits.Radians:
                            return new Angle(a.Value - b.Value, AngleUnits.Radians);
                        case AngleUnits.Degree:
                            return new Angle(a.Value - ToRadians(b.Value), AngleUnits.Radians);
                        default:
                            break;
                    }

                    break;
                case AngleUnits.Degree:
                    switch (b.Units)
                    {
                        case AngleUnits.Radians:
                            return new Angle(a.Value - ToDegrees(b.Value), AngleUnits.Degree);
                        case AngleUnits.Degree:
                            return new Angle(a.Value - b.Value, AngleUnits.Degree);
                        default:
                            break;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Only the number is scaled and the unit is kept, so 30° * 2 gives 60°.
        /// </summary>
        public static Angle Multiply(Angle a, double scalar)
        {
            return new Angle(a.Value * scalar, a.Units);
        }

        /// <summary>
        /// 180 degrees gives PI * 1 = PI, and 90 gives PI / 2.
        /// </summary>
        public static double ToRadians(double degrees)
        {
            return PI * (degrees / 180);
        }

        public static double ToDegrees(double radians)
        {
            return 180d * (radians / PI);
        }

        public static Angle operator +(Angle a, Angle b)
        {
            return Sum(a, b);
        }

        public static Angle operator -(Angle a, Angle b)
        {
            return Subtract(a, b);
        }

        public static Angle operator *(Angle a, double scalar)
        {
            return Multiply(a, scalar);
        }

        public bool Equals(IAngle other)
        {
            // Nothing is converted, so 180 Degree and π Radians are unequal. Value.Equals also
            // counts NaN as equal to NaN.
            return other != null && Value.Equals(other.Value) && Units == other.Units;
        }

        public override bool Equals(object obj)
        {
            // Any object implementing IAngle is compared this way; null and other types give
            // false.
            return obj is IAngle angle && Equals(angle);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The unchecked block lets the multiplication by 397 wrap around instead of
                // throwing in a checked build.
                return (Value.GetHashCode() * 397) ^ (int)Units;
            }
        }
    }
}
