using System;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Extensions;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    /// <summary>
    /// Duration is zero unless both times are present and non-default. An EndTime 90 seconds after
    /// StartTime gives 90 seconds, and an earlier EndTime gives a negative span.
    /// </summary>
    [DataContract(Name = "ResultMetaData", Namespace = "")]
    public class ResultMetaData : IResultMetaData
    {
        /// <summary>
        /// Indicates the calculation success even if the result warnings are been set.
        /// Success = true - calculation was in given constrains and all mandatory conduits are connected to end spots.
        /// Success = false - calculation failed to finish on given constrains. No result is calculated.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Id")]
        public string Id { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = false, Name = "Success")]
        public bool Success { get; set; }


        /// <summary>
        /// Result
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false, Name = "Result")]
        public ResultCode Result { get; set; }

        /// <summary>
        /// Represent design domain 
        /// </summary>
        [IgnoreDataMember]
        public DesignDomain DesignDomain { get; set; }

        /// <summary>
        /// Required, but the getter never returns null, so the key is always written. Success and
        /// Result are also always written, even when false or zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "DesignDomain")]
        public string DesignDomainStr
        {
            // "G" writes the member name, or the number for a value with no named member.
            get => DesignDomain.ToString("G"); // "G" = general
            // Matching ignores case. Unknown or null text falls back to DesignDomain.None instead
            // of throwing.
            set => DesignDomain = Enum.TryParse(value, true, out DesignDomain ct) ? ct : DesignDomain.None;
        }

        /// <summary>
        /// Represent used coordinate system for this design
        /// </summary>
        [IgnoreDataMember]
        ICoordinateSystem2D IResultMetaData.UsedCoordinateSystem2D => UsedCoordinateSystem2D;

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "UsedCoordinateSystem2D")]
        public CoordinateSystem2D UsedCoordinateSystem2D { get; set; }

        [IgnoreDataMember]
        IRoutingPerformanceMetrics IResultMetaData.PerformanceMetrics => PerformanceMetrics;

        /// <summary>
        /// Performance metrics for the work done 
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "PerformanceMetrics")]
        public RoutingPerformanceMetrics PerformanceMetrics { get; set; }

        /// <summary>
        /// Country Code for this result
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "CountryCode")]
        public string CountryCode { get; set; }

        /// <summary>
        /// Date this result data was recorded. <see cref="EndTime"/>
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "StartTime")]
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Date this result data was recorded. <see cref="StartTime"/>
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "EndTime")]
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Duration it took to produce this result
        /// </summary>
        [IgnoreDataMember]
        public TimeSpan Duration => !StartTime.HasValue || StartTime.Value == default(DateTime) ||
                                    !EndTime.HasValue || EndTime.Value == default(DateTime) ?
            TimeSpan.Zero :
            EndTime.Value - StartTime.Value;
    }
}
