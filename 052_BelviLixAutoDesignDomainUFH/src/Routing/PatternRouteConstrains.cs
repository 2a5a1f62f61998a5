/*
 * Collects, in the pattern's local coordinates, what the generator must route around: obstacle and
 * room outlines keyed by object ID, a room entry point and optional room wall points, along with
 * the options the instance was created with.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class PatternRouteConstrains
    {
        /// <summary>
        /// The value is (isRoom, isSimBlock, points). GetObstacles exposes isRoom under the name
        /// outer.
        /// </summary>
        private Dictionary<int, (bool, bool, List<Vector3>)> _obstacles = new Dictionary<int, (bool, bool, List<Vector3>)>();
        private Boundary _patternBoundary;
        private Vector3 _entryPointLocal;
        private List<Vector3> _roomWallPointsLocal;

        public PatternRouteConstrains(PatternOptions options)
        {
            Options = options;
        }

        /// <summary>
        /// Obstacle object ID, Obstacle points, isRoom
        /// </summary>
        public void AddObstaclePoints(int objectId, List<Vector3> points, bool isRoom, bool isSimBlock)
        {
            // The first registration of an ID wins and later ones are ignored. This includes a
            // room whose ID was already added as an obstacle.
            if (!_obstacles.ContainsKey(objectId))
            {
                _obstacles.Add(objectId, (isRoom, isSimBlock, points));
            }
        }

        public List<(int id, bool outer, bool isSimBlock, List<Vector3> points)> GetObstacles()
        {
            // Copies each point list, so callers can change the result without touching the stored
            // outlines.
            return _obstacles.Select(kvp => (kvp.Key, kvp.Value.Item1, kvp.Value.Item2, kvp.Value.Item3.ToList())).ToList();
        }

        public void AddRoomEntryPoint(Vector3 entryPoint)
        {
            // Overwrites any earlier value. The router calls this once per room, so the last
            // room's entry point is kept.
            _entryPointLocal = entryPoint;
        }

        public Vector3 GetRoomEntryPoint()
        {
            return _entryPointLocal;
        }

        public void AddRoomWalls(List<Vector3> wallPoints)
        {
            _roomWallPointsLocal = wallPoints;
        }

        public bool HasObstacles()
        {
            return _obstacles.Count > 0;
        }

        public List<Vector3> GetLocalRoomWalls()
        {
            // Null until AddRoomWalls has been called.
            return _roomWallPointsLocal;
        }

        public PatternOptions Options { get ; }
    }
}
