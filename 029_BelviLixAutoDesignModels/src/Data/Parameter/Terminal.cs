/*
 * A terminal in the space with a required list of connection points and a type. The type is
 * serialized as a string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    [DataContract(Namespace = "")]
    public class Terminal : LabeledSpaceObjectBase, ITerminal
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public List<ConnectionPoint> ConnectionPoints { get; set; }

        [IgnoreDataMember]
        IEnumerable<IConnectionPoint> ITerminal.ConnectionPoints => ConnectionPoints;

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Type")]
        public string TypeStr
        {
            get => Type.ToString();
            // Case is ignored, and null or unparsable text becomes TerminalType.Undefined.
            set => Type = Enum.TryParse(value, true, out TerminalType type) ? type : TerminalType.Undefined;
        }

        [IgnoreDataMember]
        public TerminalType Type { get; set; }
    }
}
