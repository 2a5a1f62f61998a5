/*
 * Holds the geometric settings for one routing run. These are the configuration type, an optional
 * coordinate frame, the required start and end points, and numeric limits and switches. Numeric
 * and flag values are optional, so a missing one stays 0 or false, and each is written even at
 * that default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    [DataContract(Namespace = "")]
    public class RouteOptions : IRouteOptions
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "RouteConfigurationType")]
        public string RouteConfigurationTypeStr
        {
            get => RouteConfigurationType.ToString();
            // Case is ignored, and text that doesn't parse becomes RouteConfigurationType.None.
            set => RouteConfigurationType = Enum.TryParse(value, true, out RouteConfigurationType type) ? type : RouteConfigurationType.None;
        }

        [IgnoreDataMember]
        public RouteConfigurationType RouteConfigurationType { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public CoordinateSystem2D CoordinateSystem2D { get; set; }

        [IgnoreDataMember]
        ICoordinateSystem2D IRouteOptions.CoordinateSystem2D => CoordinateSystem2D;

        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public List<RoutePoint> StartList { get; set; }

        /// <summary>
        /// The interface view returns the same list instance, not a copy, so later changes to
        /// StartList show through it.
        /// </summary>
        [IgnoreDataMember]
        IEnumerable<IRoutePoint> IRouteOptions.StartList => StartList;

        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public List<RoutePoint> EndList { get; set; }

        /// <summary>
        /// Like StartList, this is the same list instance seen through the interface.
        /// </summary>
        [IgnoreDataMember]
        IEnumerable<IRoutePoint> IRouteOptions.EndList => EndList;

        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public double WallClearance { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public double SegmentSpacing { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public double DenserPatternSegmentSpacing { get; set; }

        /// <summary>
        /// With the default of 0, this value is written as 0 rather than left out.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public double MaxRouteLength { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public double MinimumSegmentLength { get; set; }

        /// <summary>
        /// Like the other flags here, it is false when absent from the input.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public bool AllowSegmentSpacingOverride { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public bool FixRoomOutlines { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public bool EnableSafeAngleMode { get; set; }
    }
}
