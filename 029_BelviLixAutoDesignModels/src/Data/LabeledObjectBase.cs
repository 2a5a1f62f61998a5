/*
 * Abstract data-contract base that gives derived types a required Id and a required Description.
 * Both are serialized under those names and are left out of the output when null.
 */
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Models.Data
{
    [DataContract(Name = "LabeledObjectBase", Namespace = "")]
    public abstract class LabeledObjectBase : ILabeledObjectBase
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Id")]
        public string Id { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Description")]
        public string Description { get; set; }
    }
}
