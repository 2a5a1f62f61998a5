/*
 * Collects the inputs a pattern director routes around, in the generating block's local
 * coordinates. These are obstacle outlines keyed by object id and flagged as room or block, one
 * room entry point, and the room wall outline.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class PatternRouteConstrains
    {
        private Boundary _patternBoundary;
        // Store local point that user picked
        private Vector3 _entryPointLocal;
        private List<Vector3> _roomWallPointsLocal;
        private Dictionary<int, (bool IsRoom, bool IsSimBlock, List<Vector3>)> _obstacles = new Dictionary<int, (bool, bool, List<Vector3>)>();

        public PatternRouteConstrains(PatternOptions options)
        {
            Options = options;
        }

        public PatternOptions Options { get; }

        public void AddObstaclePoints(int objectId, List<Vector3> points, bool isRoom, bool isSimBlock)
        {
            // The first registration for an id wins; later calls with the same id are ignored,
            // even when they bring different points or flags.
            if (!_obstacles.ContainsKey(objectId))
            {
                _obstacles.Add(objectId, (isRoom, isSimBlock, points));
            }
        }

        public void AddRoomEntryPoint(Vector3 entryPoint)
        {
            // Each call overwrites the previous point, so only the last one set is kept.
            _entryPointLocal = entryPoint;
        }

        public void AddRoomWalls(List<Vector3> wallPoints)
        {
            _roomWallPointsLocal = wallPoints;
        }

        public List<(int, bool, bool, List<Vector3>)> GetObstacles()
        {
            // Each point list is copied, so callers cannot change the stored obstacles through the
            // result.
            return _obstacles.Select(kvp => ( kvp.Key , kvp.Value.IsRoom, kvp.Value.IsSimBlock, kvp.Value.Item3.ToList())).ToList();
        }

        public Vector3 GetRoomEntryPoint()
        {
            return _entryPointLocal;
        }

        public bool HasObstacles()
        {
            return _obstacles.Count > 0;
        }

        public List<Vector3> GetLocalRoomWalls()
        {
            return _roomWallPointsLocal;
        }
    }
}
