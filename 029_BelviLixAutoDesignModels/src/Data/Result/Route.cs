/*
 * A route is an ordered list of segments tagged with a connection type and a route type. Both
 * enums are serialized through string properties. Its length is not stored; it is recomputed from
 * the segments each time it is read.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    [DataContract(Name = "Route", Namespace = "")]
    public class Route : IRoute
    {
        public Route()
        {
            // Segments starts empty so AddSegment, InsertSegment and Length work on a newly built
            // route. DataContractJsonSerializer does not run this constructor, so after
            // deserialization Segments holds only what the data supplied.
            Segments = new List<RouteSegment>();
        }

        public Route(ConnectionType conType):this()
        {
                ConnectionType = conType;
        }


        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "ConnectionType")]
        public string ConnectionTypeStr
        {
            get => ConnectionType.ToString("G"); // "G" = general
            // Text that fails the case-insensitive parse leaves ConnectionType as None.
            set => ConnectionType = Enum.TryParse(value, true, out ConnectionType ct) ? ct : ConnectionType.None;
        }
        [IgnoreDataMember]
        public ConnectionType ConnectionType { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "RouteType")]
        public string RouteTypeStr
        {
            get => RouteType.ToString("G"); // "G" = general
            set => RouteType = Enum.TryParse(value, true, out RouteType ct) ? ct : RouteType.None;
        }

        [IgnoreDataMember]
        public RouteType RouteType { get; set; }

        [IgnoreDataMember]
        public double Length => Segments.Sum(rs => rs.Length);

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Segments")]
        public List<RouteSegment> Segments { get; set; }

        [IgnoreDataMember]
        IEnumerable<IRouteSegment> IRoute.Segments => this.Segments;

        public bool AddSegment(RouteSegment seg)
        {

            Segments.Add(seg);

            return true;
        }

        public bool InsertSegment(int index, RouteSegment seg)
        {
            // List.Insert throws for an index below 0 or above Count. An index equal to Count
            // appends.
            Segments.Insert(index, seg);

            return true;
        }
    }
}
