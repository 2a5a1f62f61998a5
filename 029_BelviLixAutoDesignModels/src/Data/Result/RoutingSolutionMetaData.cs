using System.Collections.Generic;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    /// <summary>
    /// Score and Coverage are documented as [0, 1), but nothing here checks or clamps them. Numeric
    /// members and ControlValues are always written, so a null ControlValues appears as null.
    /// CostComponents is omitted when null. The contract name is SolutionMetaData.
    /// </summary>
    [DataContract(Name = "SolutionMetaData", Namespace = "")]
    public class RoutingSolutionMetaData : IRoutingSolutionMetaData
    {
        /// <summary>
        /// Group a solution belongs to
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Group")]
        public string Group { get; set; }

        /// <summary>
        /// Solution score [0, 1>
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Score")]
        public float Score { get; set; }

        /// <summary>
        /// Estimated coverage how many percentage of mandatory connections are covered [0, 1>
        /// </summary>
        /// <remarks>
        /// This value uses rough estimates while calculating the final result may vary
        /// </remarks>
        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Coverage")]
        public float Coverage { get; set; }
        /// <summary>
        /// Preferred maximum length of a route branch in space units (meters)
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "PreferredMaxRouteLength")]
        public double PreferredMaxRouteLength { get; set; }

        /// <summary>
        /// Indicates if this solution used machine learning to help the algorithm
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false, Name = "MLEnabled")]
        public bool MLEnabled { get; set; }

        /// <summary>
        /// If using machine learning, indicates confidence of the solution
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false, Name = "MLConfidenceLevel")]
        public float MLConfidenceLevel { get; set; }

        /// <summary>
        /// User defined control values used for optimization
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false, Name = "ControlValues")]
        public List<float[]> ControlValues { get; set; }

        /// <summary>
        /// Cost components and their weights for this solution. 
        /// Use this information to calculate the cost of specify route segments
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "CostComponents")]
        public KeyValuePair<string, float>[] CostComponents { get; set; }
    }
}
