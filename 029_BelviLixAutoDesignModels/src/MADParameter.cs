/*
 * Input parameter set for a design run: an optional Id and metadata, plus required options and
 * space. The concrete properties are the ones serialized. The explicit interface members, marked
 * IgnoreDataMember, return the same objects as interface types, so callers working through
 * IMADParameter see the deserialized data directly.
 */
using BelviLix.AutoDesign.Models.Data;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using System.Runtime.Serialization;


namespace BelviLix.AutoDesign.Models
{
    [DataContract(Name = "MADParameter", Namespace = "")]
    public class MADParameter : Interfaces.IMADParameter
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Id")]
        public string Id { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "MetaData")]
        public ParameterMetaData MetaData { get; set; }
        [IgnoreDataMember]
        IParameterMetaData Interfaces.IMADParameter.MetaData => MetaData;

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Options")]
        public Options Options { get; set; }
        [IgnoreDataMember]
        IOptions Interfaces.IMADParameter.Options => Options;

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Space")]
        public Space Space { get; set; }
        [IgnoreDataMember]
        ISpace Interfaces.IMADParameter.Space => Space;
    }
}
