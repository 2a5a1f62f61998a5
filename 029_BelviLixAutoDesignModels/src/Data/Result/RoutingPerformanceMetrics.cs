/*
 * Performance record holding a list of string and long pairs. The list is required in the data
 * contract and left out of the output when null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    [DataContract(Name = "RoutingPerformanceMetrics", Namespace = "")]
    public class RoutingPerformanceMetrics : IRoutingPerformanceMetrics
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "MethodInvocationTotalTimes")]
        public List<(string, long)> MethodInvocationTotalTimes { get; set; }
    }
}
