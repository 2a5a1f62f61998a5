/*
 * Models an obstacle as a polygon inside a room. Whenever its size changes, it rebuilds its
 * outline as an axis-aligned rectangle centred on its own origin. Two obstacles are equal when the
 * base polygon comparison matches and their Type is the same.
 */
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    public class Obstacle : SimulationPolygon, ICopy<Obstacle>, IEquatable<Obstacle>
    {
        /// <summary>
        /// Returns a closed outline of five points, with the first corner repeated at the end, in
        /// the Z=0 plane. For example, size (4,2,z) gives (-2,-1), (2,-1), (2,1), (-2,1), (-2,-1),
        /// and the Z size is ignored.
        /// </summary>
        public static List<Vector3> ExtractPoints(Vector3 size)
        {
            var p1 = new Vector3(-size.X / 2, -size.Y / 2, 0);
            var p2 = new Vector3(size.X / 2, -size.Y / 2, 0);
            var p3 = new Vector3(size.X / 2, size.Y / 2, 0);
            var p4 = new Vector3(-size.X / 2, size.Y / 2, 0);

            return new List<Vector3> { p1, p2, p3, p4, p1 };
        }

        public Obstacle(Space room) : base(room) { }

        public Obstacle(Space room, PolygonGeometry geom) : base(room, geom) { }

        public override ObjectType Type => ObjectType.InstallationFlow;

        public void CopyFrom(Obstacle other)
        {
            base.CopyFrom(other);
        }

        public override bool Equals(object other)
        {
            return other is Obstacle obstacle && Equals(obstacle);
        }

        public bool Equals(Obstacle other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            if (Type != other.Type)
            {
                return false;
            }

            return true;
        }

        protected override void OnSizeChanged()
        {
            // Only the first two size components shape the outline; the third is carried into the
            // vector but ExtractPoints drops it.
            var newSize = new Vector3(Size[0], Size[1], Size[2]);
            Geometry = new PolygonGeometry(new Polygon(ExtractPoints(newSize)));
        }
    }
}
