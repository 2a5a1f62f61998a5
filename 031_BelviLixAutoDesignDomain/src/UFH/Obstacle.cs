/*
 * Represents a piece of furniture in a room as a simulation polygon whose footprint is a rectangle
 * centred on the local origin. Whenever the size changes, the geometry is rebuilt from the first
 * two size components. Equality extends the base polygon comparison with the object type.
 */
using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Domain.Models.Enums;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Math.Models.Base;
using BelviLix.AutoDesign.Math.Models.Enums;
using MathNet.Numerics;
using MathNet.Spatial.Euclidean;
using Vector3 = BelviLix.AutoDesign.Math.Models.Vector3;
namespace BelviLix.AutoDesign.Domain.UFH
{
    public class Obstacle : Models.SimulationPolygon, Engine.Interfaces.ICopy<Obstacle>, IEquatable<Obstacle>
    {
        /// <summary>
        /// Builds a closed outline: the four corners run counter-clockwise and the first corner is
        /// repeated, giving five points at z = 0. For size (2,4,…) the points are (-1,-2), (1,-2),
        /// (1,2), (-1,2), (-1,-2).
        /// </summary>
        public static List<Vector3> ExtractPoints(Vector3 size)
        {
            var c0 = new Vector3(-size.X / 2.0, -size.Y / 2.0, 0);
            var c1 = new Vector3(size.X / 2.0, -size.Y / 2.0, 0);
            var c2 = new Vector3(size.X / 2.0, size.Y / 2.0, 0);
            var c3 = new Vector3(-size.X / 2.0, size.Y / 2.0, 0);
            return new List<Vector3> { c0, c1, c2, c3, c0 };
        }

        public Obstacle(Space room) : base(room)
        {
        }

        public Obstacle(Space room, Models.PolygonGeometry geom) : base(room, geom)
        {
        }

        public override Engine.Interfaces.Enums.ObjectType Type { get { return Engine.Interfaces.Enums.ObjectType.Furniture; } }

        public void CopyFrom(Obstacle other)
        {
            base.CopyFrom(other);
        }

        protected override void OnSizeChanged()
        {
            // The third size component is copied, but ExtractPoints ignores it, so height does not
            // change the footprint.
            Vector3 tmpSize = new Vector3(Size[0], Size[1], Size[2]);
            Geometry = new Models.PolygonGeometry(new Models.Polygon(ExtractPoints(tmpSize)));
        }

        public override bool Equals(object other)
        {
            // Routes object equality to the typed overload, so null or any non-Obstacle never
            // compares equal.
            return (other is Obstacle otherObs) && Equals(otherObs);
        }

        public bool Equals(Obstacle other)
        {
            if (!base.Equals(other))
                return false;

            if (Type != other.Type)
                return false;

            return true;
        }
    }
}
