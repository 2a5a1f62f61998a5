/*
 * A route point that also carries a connection type. The extra constructor passes position and
 * direction to RoutePoint and stores the type argument.
 */
using System;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    [DataContract(Name = "ConnectionPoint", Namespace = "")]
    public class ConnectionPoint : RoutePoint, IConnectionPoint
    {
        public ConnectionPoint() : base()
        {
        }

        public ConnectionPoint(ConnectionType type, Vector3 position, Vector3 direction) : base (position, direction)
        {
            Type = type;
        }
       
        /// <summary>
        /// The enum is serialized through this string and written by its name. On read, text that
        /// fails a case-insensitive parse becomes ConnectionType.None instead of throwing.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Type")]
        public string TypeStr
        {
            get => Type.ToString("G"); // "G" = general
            set => Type = Enum.TryParse(value, true, out ConnectionType ct) ? ct : ConnectionType.None;
        }
        [IgnoreDataMember]
        public ConnectionType Type { get; set; }
    }
}
