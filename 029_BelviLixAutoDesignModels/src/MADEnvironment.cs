/*
 * Environment wrapper around a Space. Its Id defaults to a new GUID formatted with hyphens and in
 * upper case.
 */
using BelviLix.AutoDesign.Models.Data.Parameter;
using System;
using System.Runtime.Serialization;
using Space = BelviLix.AutoDesign.Models.Data.Parameter.Space;

namespace BelviLix.AutoDesign.Models
{
    public class MADEnvironment : Interfaces.IMADEnvironment
    {
        [DataMember(EmitDefaultValue = true, IsRequired = false, Name = "Id")]
        public string Id { get; set; } = Guid.NewGuid().ToString("D").ToUpper();
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Space")]
        public Space Space { get; set; }
        /// <summary>
        /// The interface view returns the same Space instance, not a copy.
        /// </summary>
        [IgnoreDataMember]
        Interfaces.Data.Parameter.ISpace Interfaces.IMADEnvironment.Space => Space;

    }
}
