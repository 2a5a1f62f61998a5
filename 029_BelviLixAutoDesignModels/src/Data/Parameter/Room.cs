/*
 * A room in the space, with a type, an optional route type it is limited to, and an optional entry
 * point.
 */
using System;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    [DataContract(Namespace = "")]
    public class Room : LabeledSpaceObjectBase, IRoom
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Type")]
        public string TypeStr
        {
            get => Type.ToString();
            // Case is ignored. Text that doesn't parse, or is missing, becomes RoomType.Undefined.
            set => Type = Enum.TryParse(value, true, out RoomType type) ? type : RoomType.Undefined;
        }

        [IgnoreDataMember]
        public RoomType Type { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "RouteTypeConstrain")]
        public string RouteTypeConstrainStr
        {
            get => RouteTypeConstrain.ToString();
            // Falls back to RouteType.None, which is also what a room gets when this value is
            // absent.
            set => RouteTypeConstrain = Enum.TryParse(value, true, out RouteType type) ? type : RouteType.None;
        }

        [IgnoreDataMember]
        public RouteType RouteTypeConstrain { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public RoutePoint EntryPoint { get; set; }

        /// <summary>
        /// Exposes the same concrete point through the interface; it is not serialized a second
        /// time.
        /// </summary>
        [IgnoreDataMember]
        IRoutePoint IRoom.EntryPoint => EntryPoint;
    }
}
