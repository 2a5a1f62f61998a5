/*
 * Collects the request-wide settings for routing. Enum and culture values are serialized as
 * strings through paired properties, and parsing ignores case. A name that doesn't parse falls
 * back to None rather than failing. The typed properties are not serialized themselves.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    [DataContract(Namespace = "")]
    public class Options : IOptions, IMLOptions
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public RouteOptions RouteOptions { get; set; }

        [IgnoreDataMember]
        IRouteOptions IOptions.RouteOptions => RouteOptions;

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public RoutePreferences RoutePreferences { get; set; }

        [IgnoreDataMember]
        IRoutePreferences IOptions.RoutePreferences => RoutePreferences;

        /// <summary>
        /// Defaults to the "en" culture when it is not set.
        /// </summary>
        [IgnoreDataMember]
        public CultureInfo Culture { get; set; } = new CultureInfo("en");

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Culture")]
        public string CultureStr
        {
            get => Culture?.Name;
            // Null or empty text clears Culture to null. Reading a null Culture gives null, so the
            // Culture entry is left out.
            set => Culture = string.IsNullOrEmpty(value) ? null : new CultureInfo(value);
        }

        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public string CountryCode { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "DesignDomain")]
        public string DesignDomainStr
        {
            // Enum.ToString never returns null, so EmitDefaultValue = false does not stop this
            // from being written.
            get => DesignDomain.ToString();
            set => DesignDomain = Enum.TryParse(value, true, out DesignDomain type) ? type : DesignDomain.None;
        }

        [IgnoreDataMember]
        public DesignDomain DesignDomain { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "ViewerMode")]
        public string ViewerModeStr
        {
            get => ViewerMode.ToString();
            // Unparsable text, including null, becomes ViewerMode.None.
            set => ViewerMode = Enum.TryParse(value, true, out ViewerMode type) ? type : Enums.ViewerMode.None;
        }

        [IgnoreDataMember]
        public ViewerMode ViewerMode { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "RouterFlags")]
        public string RouterFlagsStr
        {
            get => RouterFlags.ToString();
            set => RouterFlags = Enum.TryParse(value, true, out RouterFlags type) ? type : Enums.RouterFlags.None;
        }

        [IgnoreDataMember]
        public RouterFlags RouterFlags { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string ViewerTitle { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public bool MLEnabled { get; set; }

        /// <summary>
        /// Not serialized, so it is lost in a round trip.
        /// </summary>
        [IgnoreDataMember]
        public object MLMeta { get; set; }

        /// <summary>
        /// Written even when 0, because EmitDefaultValue is true.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public int RoutingTimeoutMs { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = false, Name = "RoutingVersion")]
        public string RoutingVersionString
        {
            get => this.RoutingVersion?.ToString();
            // Text such as "1.2" becomes Version 1.2 and is written back as "1.2". Malformed text
            // makes the Version constructor throw, and null or empty text clears the value.
            set => this.RoutingVersion = string.IsNullOrEmpty(value) ? null : new Version(value);
        }

        [IgnoreDataMember]
        public Version RoutingVersion { get; set; }
    }
}
