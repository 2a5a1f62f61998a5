/*
 * One routing solution, made of metadata plus a list of routes. The interface members expose the
 * same objects as interface types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    [DataContract(Name = "RoutingSolution", Namespace = "")]
    public class RoutingSolution : IRoutingSolution
    {
        public RoutingSolution()
        {
            // Routes starts empty so AddRoute can append straight away. MetaData has no default
            // and stays null until set.
            Routes = new List<Route>();
        }

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "MetaData")]
        public RoutingSolutionMetaData MetaData { get; set; }
        [IgnoreDataMember]
        IRoutingSolutionMetaData IRoutingSolution.MetaData => MetaData;

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Routes")]
        public List<Route> Routes { get; set; }
        [IgnoreDataMember]
        IEnumerable<IRoute> IRoutingSolution.Routes => Routes;

        public bool AddRoute(Route r)
        {

            Routes.Add(r);

            return true;
        }
    }
}
