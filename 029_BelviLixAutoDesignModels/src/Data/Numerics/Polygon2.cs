using System.Collections.Generic;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    /// <summary>
    /// 2D polygon given by its vertices in order; the last vertex joins the first.
    /// </summary>
    [DataContract(Namespace = "")]
    public class Polygon2 : IPolygon2
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public List<Vector2> Vertices { get; set; } = new List<Vector2>();

        [IgnoreDataMember]
        IEnumerable<IVector2<double>> IPolygon2.Vertices
        {
            get
            {
                foreach (var vertex in Vertices)
                    yield return vertex;
            }
        }
    }
}
