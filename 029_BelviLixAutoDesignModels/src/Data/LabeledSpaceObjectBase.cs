using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Data
{
    /// <summary>
    /// The contract name is SpaceObjectBase, not the class name. Weight is never serialized, so
    /// after reading it is 0, which the remarks define as not set.
    /// </summary>
    [DataContract(Name = "SpaceObjectBase", Namespace = "")]
    public abstract class LabeledSpaceObjectBase : LabeledObjectBase, ISpaceObjectBase, IWeighable
    {
        /// <summary>
        /// The space object's geometry
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Geometry")]
        public Geometry Geometry { get; set; }
        [IgnoreDataMember]
        IGeometry ISpaceObjectBase.Geometry => Geometry;

        /// <summary>
        /// Relative weight [0..1]
        /// </summary>
        /// <remarks>
        /// This may have different use cases based on what optimization service is being used
        /// 0 - no weight (not set)
        /// When set and more than 0, the higher number the higher importance is this object when being considered for routing
        /// </remarks>
        [IgnoreDataMember]
        public float Weight { get; set; }
    }
}
