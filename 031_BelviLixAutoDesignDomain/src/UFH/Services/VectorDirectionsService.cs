/*
 * Maps each of four Direction values to a unit vector in the XY plane through one shared, lazily
 * created instance. Callers get a direction's vector, or its opposite's, by lookup in that table.
 */
using BelviLix.AutoDesign.Display.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Math.Models;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH.Services
{
    public class VectorDirectionsService
    {
        private Dictionary<Direction, Vector3> vectorDirections;

        private static VectorDirectionsService theDefault;

        public static VectorDirectionsService Default
        {
            get
            {
                // The table is filled only when the instance is first created, so every later call
                // returns the same instance and the same table.
                if (theDefault == null)
                {
                    theDefault = new VectorDirectionsService()
                    {
                        vectorDirections = GetDefaultVectorDirections()
                    };
                }
                return theDefault;
            }
        }

        /// <summary>
        /// LEFT maps to +X, RIGHT to -X, FORWARD to +Y and BACK to -Y, so Z is always zero.
        /// </summary>
        private static Dictionary<Direction, Vector3> GetDefaultVectorDirections()
        {
            Vector3 v = new Vector3(0, -1, 0);
            Vector3 x = new Vector3(1, 0, 0);
            Vector3 w = new Vector3(0, 1, 0);
            Vector3 nx = new Vector3(-1, 0, 0);
            return new Dictionary<Direction, Vector3>()
            {
                {Direction.BACK, v},
                {Direction.LEFT, x},
                {Direction.FORWARD, w},
                {Direction.RIGHT, nx}
            };
        }

        public Vector3 VectorByDirection(Direction dir)
        {
            // A Direction with no entry makes the dictionary indexer throw KeyNotFoundException;
            // for example, LEFT returns (1, 0, 0).
            return vectorDirections[dir];
        }

        public Vector3 VectorByOppositeDirection(Direction dir)
        {
            return vectorDirections[dir.ToOppositeDirection()];
        }
    }
}
