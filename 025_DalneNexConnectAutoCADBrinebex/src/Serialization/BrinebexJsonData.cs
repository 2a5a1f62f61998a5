using System.Collections.Generic;

namespace DalneNex.Connect.AutoCAD.Brinebex.Serialization
{
    /// <summary>
    /// The unit data kept in the user variables of the first void of a unit: the unit type (Hull), one entry per pipe
    /// (series letter and diameter, e.g. "s110") and the side vector along which the pipes lie.
    /// </summary>
    public class BrinebexJsonData
    {
        public string Hull { get; set; }

        public List<string> Parts { get; set; } = new List<string>();

        public BrinebexDirection Direction { get; set; } = new BrinebexDirection();
    }

    public class BrinebexDirection
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
