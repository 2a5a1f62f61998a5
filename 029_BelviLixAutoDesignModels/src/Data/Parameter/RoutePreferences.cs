/*
 * Holds how strongly routing should weigh bends, obstacles and walls, each as a PreferenceImpact.
 * It also holds a flag for space boundaries.
 */
using System;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    [DataContract(Namespace = "")]
    public class RoutePreferences : IRoutePreferences
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "AvoidBends")]
        public string AvoidBendsStr
        {
            get => AvoidBends.ToString();
            // Case is ignored, and null or unparsable text becomes PreferenceImpact.None.
            set => AvoidBends = Enum.TryParse(value, true, out PreferenceImpact pi) ? pi : PreferenceImpact.None;
        }

        [IgnoreDataMember]
        public PreferenceImpact AvoidBends { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "AvoidObstacles")]
        public string AvoidObstaclesStr
        {
            get => AvoidObstacles.ToString();
            // The same parsing applies, with None as the fallback.
            set => AvoidObstacles = Enum.TryParse(value, true, out PreferenceImpact pi) ? pi : PreferenceImpact.None;
        }

        [IgnoreDataMember]
        public PreferenceImpact AvoidObstacles { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "PreferWalls")]
        public string PreferWallsStr
        {
            get => PreferWalls.ToString();
            // The same parsing applies, with None as the fallback.
            set => PreferWalls = Enum.TryParse(value, true, out PreferenceImpact pi) ? pi : PreferenceImpact.None;
        }

        [IgnoreDataMember]
        public PreferenceImpact PreferWalls { get; set; }

        /// <summary>
        /// Written even when false, and false when missing from the input.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public bool PreferSpaceBoundaries { get; set; }
    }
}
