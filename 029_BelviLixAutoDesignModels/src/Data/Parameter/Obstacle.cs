/*
 * A labeled space object, with geometry and weight, plus an obstacle type that is serialized as
 * its enum name.
 */
using System;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    [DataContract(Name = "Obstacle", Namespace = "")]
    public class Obstacle : LabeledSpaceObjectBase, IObstacle
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Type")]
        public string TypeStr
        {
            get => Type.ToString("G"); // "G" = general
            // Text that fails the case-insensitive parse falls back to the enum's default (zero)
            // value instead of throwing.
            set => Type = Enum.TryParse(value, true, out ObstacleType ct) ? ct : default(ObstacleType);
        }
        [IgnoreDataMember]
        public ObstacleType Type { get; set; }

    }
}
