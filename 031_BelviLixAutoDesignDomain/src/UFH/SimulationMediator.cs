/*
 * Keeps a list of per-room environments and one Simulator, and routes editing requests (moving,
 * rotating and resizing objects, adding obstacles or heating blocks, and finding the object at a
 * clicked point) to whichever environment the simulator currently holds. SetEnvironmentObjects
 * rebuilds that list and makes its first entry active. SetActiveEnvironment swaps the simulator's
 * Environment and raises its changed flag, which most edits also raise so that callers checking
 * IsEnvironmentChanged know to recompute. additionalIds lets lookups by an alias id resolve to the
 * owning environment. Guard flags stop UpdateSimulation and ReplaceEnvironment from re-entering
 * themselves.
 */
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Engine.Interfaces.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions.Data.Parameter;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Factories;

namespace BelviLix.AutoDesign.Domain.UFH;

public class SimulationMediator : ISimulationMediator
{
    private Simulator _simulator = null;
    /// <summary>
    /// Set only while Simulator.Update runs, so a nested UpdateSimulation call returns at once.
    /// </summary>
    private bool flagUpdateSimulationStarted = false;
    /// <summary>
    /// Set only while ReplaceEnvironment runs, so a nested call (for example through
    /// UpdateSimulation) returns at once.
    /// </summary>
    private bool flagreplaceSimulationStarted = false;

    /// <summary>
    /// Rebuilt wholesale by SetEnvironmentObjects; SelectedEnvironmentIndex points into this list.
    /// </summary>
    List<Environment> environments = new List<Environment>();
    /// <summary>
    /// Key is an environment Id, value is the alias ids that GetEnvironmentById also accepts for
    /// it.
    /// </summary>
    Dictionary<string, List<string>> additionalIds = new Dictionary<string, List<string>>();
    /// <summary>
    /// Can go out of range after the list shrinks, which is why GetActiveEnvironmentId checks it
    /// against the count.
    /// </summary>
    private int SelectedEnvironmentIndex = 0;

    public SimulationMediator()
    {
        _simulator = new Simulator();
    }

    public List<IEnvironment> GetListOfEnvironments()
    {
        return environments.Cast<IEnvironment>().ToList();
    }
    public IEnvironment GetEnvironmentById(string envId)
    {
        // An exact Id match wins; aliases are searched only when no environment has that Id.
        Environment env = environments.FirstOrDefault(a => string.Equals(envId, a.Id));
        if (env == null)
        {

            foreach (var kvp in additionalIds)
            {
                // If an alias matches but no environment carries the owning key, env stays null
                // and the search moves on to the next key.
                kvp.Value.ForEach(id =>
                {
                    if (string.Equals(id, envId))
                        env = environments.FirstOrDefault(e => string.Equals(kvp.Key, e.Id));
                });
                if (env != null)
                    break;
            }
        }
        return env;
    }
    public float[] GetEnvironmentFeature()
    {
        return Simulator.Environment.GetFeature();
    }
    /// <summary>
    /// Duplicate alias ids are not filtered, so adding the same pair twice lists it twice.
    /// </summary>
    public void AddAdditionalEnvironmentIds(string envId, string id)
    {
        if (additionalIds.TryGetValue(envId, out List<string> ids))
        {
            ids.Add(id);
        }
        else
        {
            additionalIds.Add(envId, new List<string> { id });
        }
    }

    ISimulator ISimulationMediator.Simulator => _simulator;
    public Simulator Simulator => _simulator;

    public void UpdateSimulation(int objID)
    {
        if (flagUpdateSimulationStarted)
        {
            return;
        }
        // The flag is cleared in finally so that an exception from Update does not block every
        // later update.
        try
        {
            flagUpdateSimulationStarted = true;
            Simulator.Update(objID);
        }
        finally
        {
            flagUpdateSimulationStarted = false;
        }
    }

    /// <summary>
    /// Switches to the first environment that contains the object; if none contains it, the active
    /// environment stays as it is.
    /// </summary>
    public void UpdateTheActiveEnvironment(int selectedObjectID)
    {
        for (int i = 0; i < environments.Count; i++)
        {
            if (environments[i].GetSimulationObject(selectedObjectID) != null)
            {
                if (SelectedEnvironmentIndex != i)
                {
                    SetActiveEnvironment(i);
                }
                break;
            }
        }
    }

    public string GetActiveEnvironmentId()
    {
        if (SelectedEnvironmentIndex >= environments.Count)
        {
            return null;
        }

        return environments[SelectedEnvironmentIndex].Id;
    }
    public void ReplaceEnvironment(IEnvironment env)
    {
        // Also skipped while the simulator is copying, so the copy cannot overlap with
        // Simulator.UpdateEnvironment.
        if (flagreplaceSimulationStarted || Simulator.CopyingSimulation)
        {
            return;
        }

        try
        {
            flagreplaceSimulationStarted = true;
            // The passed environment is copied into the current one first; the rebuild below then
            // replaces the whole list with one fresh environment built from the copied room and
            // obstacles, and makes it active.
            Simulator.Environment.CopyFrom(env, false);

            Space room = Simulator.Environment.GetRoom();
            EnvironmentObjectCollection collection = new EnvironmentObjectCollection { Room = room };
            var obstacles = Simulator.Environment.GetObstacles();
            if (obstacles != null && obstacles.Any())
            {
                // Copies the obstacles into a new list so the collection does not share the
                // environment's own list.
                collection.Obstacles = obstacles.ToArray().ToList();
            }
            SetEnvironmentObjects(new List<EnvironmentObjectCollection> { collection });
            Simulator.SetEnvironmentChanged(true);
            // -1 is passed as the object id because no single object triggered this rebuild.
            UpdateSimulation(-1);
        }
        finally
        {
            flagreplaceSimulationStarted = false;
        }
    }
    public void AddObstacle(float[] position, float[] size, float rotation)
    {
        // Only the X and Y of position and size are read, so both arrays need at least two
        // elements; Z is forced to 0.
        Obstacle obstacle = ObstacleFactory.Instance.Create(new Vector3(position[0], position[1], 0), new Vector3(size[0], size[1], 0), rotation);
        // Uses a fixed 50 where SetEnvironmentObjects passes the room's DistanceFromWall.
        Simulator.Environment.AddObstacle(obstacle, 50);
        Simulator.SetEnvironmentChanged(true);
    }

    /// <summary>
    /// Hit-tests in a fixed order: room outline, nearest obstacle, then each block and its
    /// connection point. A later candidate wins only when it is strictly nearer. For example, a
    /// click 30 from the room edge and 20 from a block centre whose GetSize is 25 selects the
    /// block. If the block's connection point is 10 away but its Size.X is 4, it is rejected
    /// because 10 is not below 8.
    /// </summary>
    public int? FindClosestObject(float[] p)
    {

        var localPointClick = new Double3(p[0], p[1], 0);
        var point2D = new Vector3(localPointClick.X, localPointClick.Y, 0);
        var minDistance = float.MaxValue;
        int? closestObjectID = null;
        Space room = Simulator.Environment.GetRoom();
        var roomDistance = room.GetClosestPoint(point2D).DistanceTo(point2D);
        if (roomDistance < minDistance)
        {
            closestObjectID = room.ObjectID;
            minDistance = (float)roomDistance;
        }

        var obstacles = Simulator.Environment.GetObstacles();
        // Obstacles are ranked by the distance to their closest point, and only the nearest one is
        // compared with the room.
        if (obstacles.Count > 0)
        {
            var minobs = obstacles.Select(obs => { var dis = obs.GetClosestPoint(point2D).DistanceTo(point2D); return (obs.ObjectID, dis); }).OrderBy(tuple => tuple.dis).FirstOrDefault();
            if (minobs.dis < minDistance)
            {
                closestObjectID = minobs.ObjectID;
                minDistance = (float)minobs.dis;
            }
        }

        // The tree can hold null slots, so nodes are skipped rather than assumed present.
        for (int i = 0; i < Simulator.Environment.GetSimulationBlockTree().GetNodeCount(); i++)
        {
            var block = Simulator.Environment.GetSimulationBlockTree().GetNodeFrom(i);
            if (block == null)
                continue;

            var distance = block.Position.LocalPoint.DistanceTo(point2D);
            // A block is selected only when the click falls within GetSize of its position, not
            // merely when it is the nearest block.
            if (distance < minDistance && distance < block.GetSize())
            {
                closestObjectID = block.ObjectID;
                minDistance = (float)distance;
            }
            // The connection point is tested after its block, so a nearer connection point
            // replaces the block it belongs to.
            var connectionDistance = block.ConnectionPointPosition.DistanceTo(point2D);
            if (connectionDistance < minDistance && connectionDistance < 2 * block.ConnectionPoint.Size.X)
            {
                closestObjectID = block.ConnectionPoint.ObjectID;
                minDistance = (float)connectionDistance;
            }
        }
        return closestObjectID;
    }

    public float[] GetObjectPosition(int objID)
    {
        var obj = Simulator.Environment.GetSimulationObject(objID);
        // An unknown id gives (0, 0), which callers cannot tell apart from an object at the
        // origin.
        if (obj == null)
            return new float[2];

        var pos = obj.Position.GetWorldValue();
        return new float[2] { (float)pos.X, (float)pos.Y };
    }

    public void RotateObject(int objID, float angle)
    {
        var obj = Simulator.Environment.GetSimulationObject(objID);
        // Missing or frozen objects are ignored.
        if (obj?.Freeze == false)
        {
            obj.Rotation += angle;
            // Blocks wrap only once past 360 (for example 350 + 20 = 370 becomes 10) and do not
            // raise the changed flag. Other types keep the raw sum and do raise it.
            if (obj.Type == ObjectType.SimulationBlock)
            {
                if (obj.Rotation > 360)
                {
                    obj.Rotation -= 360;
                }
            }
            else
            {
                Simulator.SetEnvironmentChanged(true);
            }
        }
    }

    public void ResizeObject(int objID, float dSx, float dSy)
    {
        var obj = Simulator.Environment.GetSimulationObject(objID);
        if (obj?.Freeze == false)
        {
            var size = obj.Size;
            // The deltas are added to the current size; Z is kept.
            Double3 newSize = new Double3(size.X + dSx, size.Y + dSy, size.Z);

            // Only spaces and blocks take the new size. Other types still raise the changed flag
            // below.
            if (obj.Type == ObjectType.Space || obj.Type == ObjectType.SimulationBlock)
            {
                obj.Size = newSize;
            }
            if (obj.Type != ObjectType.SimulationBlock)
            {
                Simulator.SetEnvironmentChanged(true);
            }
        }
    }

    public void SetObjectPosition(int objID, float[] p)
    {
        var obj = Simulator.Environment.GetSimulationObject(objID);
        if (obj?.Freeze == false)
        {
            var point = new Vector3(p[0], p[1], 0);
            // A connection point is snapped onto the nearest point of its parent block, which the
            // cast requires to be a SimulationBlock.
            if (obj.Type == ObjectType.Connection)
            {
                var parent = (obj as ConnectionPoint).Parent as SimulationBlock;
                point = parent.GetClosestPoint(new Vector3(point.X, point.Y, 0));
            }
            else if (obj.Type != ObjectType.SimulationBlock)
            {
                Simulator.SetEnvironmentChanged(true);
            }
            obj.Position.SetByWorldValue(point);
        }
    }

    /// <summary>
    /// Passes straight through; totalLenght arrives in Simulator as firstLength.
    /// </summary>
    public void AddSimulationBlock(float[] position, float[] size, float rotation, float[] edgeDistance, int patternDirection, float fillSpacing, float width, float totalLenght, float secondLength, float generationAngle, float collisionDistance, bool reverseFillDirection)
    {
        Simulator.AddSimulationBlock(position, size, rotation, edgeDistance, patternDirection, fillSpacing, width, totalLenght, secondLength, generationAngle, collisionDistance, reverseFillDirection);
    }
    public string RunAndShowNextTest()
    {
        return string.Empty;
    }

    public void SetEnvironmentObjects(List<EnvironmentObjectCollection> listEnvObjectCollections)
    {
        environments.Clear();
        // Aliases are cleared as well, so they must be registered again after each rebuild.
        additionalIds.Clear();

        var sim = Simulator;
        foreach (var eoc in listEnvObjectCollections)
        {
            Environment nEnv = new Environment(eoc.EnvironmentId);
            nEnv.SetRoom(eoc.Room);
            if (eoc?.Obstacles?.Any() == true)
                eoc.Obstacles.ForEach(obs => nEnv.AddObstacle(obs, eoc.Room.DistanceFromWall));
            environments.Add(nEnv);
        }
        // Requires at least one collection, since index 0 is made active.
        SetActiveEnvironment(0);
    }

    /// <summary>
    /// Writes the same values into every environment's room; the wall distance goes through
    /// ApplyMargin rather than a direct assignment.
    /// </summary>
    public void SetSpacingForEnvironments(double fillSpacing, double coldAreaWidth, double denserPatternSegmentSpacing, double wallDistance)
    {
        environments.ForEach(env =>
        {
            Space roomEnv = env.GetRoom();
            roomEnv.TargetFillSpacing = (float)fillSpacing;
            roomEnv.TargetDenserFillSpacing = (float)denserPatternSegmentSpacing;
            roomEnv.ColdAreaSize = (float)coldAreaWidth;
            roomEnv.ApplyMargin(wallDistance);
        });
    }

    /// <summary>
    /// Unlike UpdateTheActiveEnvironment, this changes only the index and the changed flag;
    /// Simulator.Environment stays as it was.
    /// </summary>
    public void UpdateTheSelectedEnvironment(int selectedObjectID)
    {
        for (int i = 0; i < environments.Count; i++)
        {
            if (environments[i].GetSimulationObject(selectedObjectID) != null)
            {
                if (SelectedEnvironmentIndex != i)
                {
                    _simulator.SetEnvironmentChanged(true);
                    SelectedEnvironmentIndex = i;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Compares every ordered pair, so a close pair appears under both indices. With the defaults
    /// the threshold is 1.4 × 1000 = 1400 polygon units. edgeIndex[0] is the edge on room i and
    /// edgeIndex[1] the edge on room j. Every index gets an entry, even when its list is empty.
    /// </summary>
    public Dictionary<int, List<AdjacentRoom>> GetAdjacentRooms(List<Polygon> rooms, double maxWallDistance = 1.4, double convertScale = 1000)
    {
        var adjacentRoomsList = new Dictionary<int, List<AdjacentRoom>>();

        for (int i = 0; i < rooms.Count; i++)
        {
            List<AdjacentRoom> adjacentRooms = new List<AdjacentRoom>();

            for (int j = 0; j < rooms.Count; j++)
            {
                if (i != j)
                {
                    List<int> edgeIndex;
                    double shortestDistance = rooms[i].ShortestDistanceTo(rooms[j], out edgeIndex);

                    if (shortestDistance < maxWallDistance * convertScale)
                    {
                        adjacentRooms.Add(new AdjacentRoom
                        {
                            distance = shortestDistance,
                            idx = j,
                            roomClosestEdgeIndex = edgeIndex[0],
                            AdjacentRoomClosestEdgeIndex = edgeIndex[1]
                        });
                    }
                }
            }

            adjacentRoomsList[i] = adjacentRooms;
        }
        return adjacentRoomsList;
    }

    /// <summary>
    /// Shrinks the active simulator room to 0.8 about its own centroid and marks the environment
    /// changed.
    /// </summary>
    public void scaleRoom()
    {
        var subRooms = environments.Select(env => env.GetRoom().Geometry.Polygon).ToList();
        Polygon room = _simulator.Environment.GetRoom().Geometry.Polygon;
        var roomArea = room.Area(1000);
        var scalingFactor = 0.8;
        Polygon scaledRoom = room.Scale(scalingFactor, room.GetCentroid());
        var scaledRoomArea = scaledRoom.Area(1000);

        _simulator.Environment.ModifyRoom(scaledRoom);
        Simulator.SetEnvironmentChanged(true);
    }

    public void scaleRooms(double[] scalingFactors)
    {
        var subRooms = environments.Select(env => env.GetRoom().Geometry.Polygon).ToList();
        Dictionary<int, List<AdjacentRoom>> allAdjRooms = GetAdjacentRooms(subRooms);

        List<Polygon> scaledRooms = new List<Polygon>();
        Vector3 preservationVector = subRooms.multiPolyBoundingBox().GetCentroid();

        // A single factor is applied to every room about the combined bounding-box centre.
        // A factor list of any length other than 1 or the environment count
        // does nothing.
        if (scalingFactors.Length == 1)
        {
            for (int i = 0; i < subRooms.Count; i++)
            {
                var subRoomE = subRooms[i];
                var adjRooms = allAdjRooms[i];

                // Every room scales about the shared bounding-box centre, so distances between
                // rooms scale too. For example, with factor 0.5 a room whose centre lies 4 from
                // that point ends up 2 from it.
                Polygon scaledRoom = subRoomE.Scale(scalingFactors[0], preservationVector);
                _ = subRoomE.GetCentroid();
                _ = scaledRoom.GetCentroid();
                scaledRooms.Add(scaledRoom);
                environments[i].ModifyRoom(scaledRoom);
                Simulator.SetEnvironmentChanged(true);
            }
        }
        else if (scalingFactors.Length == environments.Count())
        {
            // This branch uses the one-argument Scale and, unlike the single-factor branch, does
            // not raise the changed flag.
            for (int i = 0; i < scalingFactors.Length; i++)
            {
                Polygon scaledRoom = environments[i].GetRoom().Geometry.Polygon.Scale(scalingFactors[i]);
                environments[i].ModifyRoom(scaledRoom);
            }
        }
    }

    public Polygon preserveDistance(Polygon room, List<Polygon> rooms, Polygon scaledRoom, double scalingFactor)
    {
        Vector3 preservationVector = room.GetCentroid();
        Vector3 envPos = rooms.multiPolyBoundingBox().GetCentroid() - preservationVector;

        return scaledRoom;
    }


    /// <summary>
    /// Index must be within environments; the simulator is pointed at the environment before the
    /// index is stored.
    /// </summary>
    private void SetActiveEnvironment(int index)
    {
        Simulator.Environment = environments[index];
        Simulator.SetEnvironmentChanged(true);
        SelectedEnvironmentIndex = index;
    }

    /// <summary>
    /// Reads only the first environment, so the list must not be empty.
    /// </summary>
    public Dictionary<string, double> GetSpacingForEnvironments()
    {
        return new Dictionary<string, double>()
        {
            {"TargetFillSpacing", environments.FirstOrDefault().GetRoom().TargetFillSpacing},
            {"TargetDenserFillSpacing",environments.FirstOrDefault().GetRoom().TargetDenserFillSpacing},
            {"ColdAreaSize",environments.FirstOrDefault().GetRoom().ColdAreaSize},
            {"DistanceFromWall",environments.FirstOrDefault().GetRoom().DistanceFromWall}
        };
    }
}
