/*
 * Holds an id and optional request, start and end times for a parameter, serialized under fixed
 * member names with no namespace. Because EmitDefaultValue is false, a null id or time is left out
 * of the output, and none of them is required when reading.
 */
using System;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    [DataContract(Name = "ParameterMetaData", Namespace = "")]
    public class ParameterMetaData : IParameterMetaData
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Id")]
        public string Id { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "RequestTime")]
        public DateTime? RequestTime { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "StartTime")]
        public DateTime? StartTime { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "EndTime")]
        public DateTime? EndTime { get; set; }
    }
}
