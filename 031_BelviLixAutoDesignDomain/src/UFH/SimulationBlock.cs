using BelviLix.AutoDesign.Display.Enums;
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Routing;
using BelviLix.AutoDesign.Engine.Interfaces.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH;

public class SimulationBlock : SimulationObject, ISimulationGeometry
{
    private bool IsBeingRead;
    private bool IsBeingWritten;

    public SimulationBlock() : base(null)
    {
        FlagValidBoundary = false;
        FlagEnable = false;
        ConnectionPoint = new ConnectionPoint(this);
        PatternOptions = new PatternOptions();
    }

    public SimulationBlock(bool flagEnable, Vector3 position, Vector3 size, float rotation,
        float[] edgeDistance, Direction patternDirection, float fillSpacing, float width, float firstLength,
        float secondLength,float generationAngle, float collisionDistance, bool reverseFillDirection) : base(null)
    {
        FlagEnable = flagEnable;
        // A disabled block gets no size, position, connection point or pattern options, and keeps
        // the field defaults.
        if (!FlagEnable)
        {
            FlagValidBoundary = false;
            return;
        }
        FlagValidBoundary = true;
        Size = new Double3(size.X, size.Y, 0);
        Position.LocalPoint = position;
        Rotation = rotation;
        ConnectionPoint = new ConnectionPoint(this,
            int.MaxValue, new Vector3(), new Double3(fillSpacing, fillSpacing, 0));
        PatternOptions = new PatternOptions
        {
            EdgeDistance = edgeDistance.ToArray(),
            FillSpacing = fillSpacing,
            PatternDirection = patternDirection,
            Width = width,
            FirstLength = firstLength, 
            SecondLength= secondLength,
            GenerationAngleDegrees = generationAngle,
            CollisionDistance = collisionDistance,
            ReverseFillDirection = reverseFillDirection
        };
    }

    public override ObjectType Type => ObjectType.SimulationBlock;
    
    /// <summary>
    /// De.: Aktiviert oder Deaktiviert SimulationBlock für die Simulation. Nur freigeschaltete SimulationBlocks werden simuliert → Werden bei Liste der Boden mit allgemeinen Einstellungen angezeigt 
    /// En.: Activates or deactivates SimulationBlock for simulation. Only activated SimulationBlocks will be simulated → They are displayed in the floor list with general settings.
    /// </summary>
    public bool FlagEnable { get; set; } = true;
    /// <summary>
    /// De.: Ist (BoundaryPoints, mit denen ein gültiger Perimeter gebildet werden kann (mindestens 3)). FlagEnable: Wenn false wird FlagValidBoundary auch falsch. Das Verlegemuster kann nur bei einem gültigen Boundary initialisiert und simuliert werden 
    /// En.: Is true if the block has a valid perimeter (has at least 3 boundary points). If FlagEnable is False, FlagValidBoundary will also become False because the routing pattern can only be initialized and simulated with a valid boundary.
    /// </summary>
    public bool FlagValidBoundary { get; set; } = true;
    
    // *** HYDRAULIC CIRCUIT ATTRIBUTES ***
    
    /// <summary>
    /// De.: NodeIndex des Parent-Knoten im Topologiebaum 
    /// En.: NodeIndex of Parent node in the topology tree 
    /// </summary>
    public int ParentNodeIndex { get; set; } = -1;
    /// <summary>
    /// De.: NodeIndex der Children-Knoten im Topologiebaum 
    /// En.: NodeIndex of the children node in the topology tree 
    /// </summary>
    public List<int> ChildrenNodeIndices { get; set; } = new();
    
    // *** ATTRIBUTES TO CALCULATE HYDRAULIC CIRCUIT ***
    
    /// <summary>
    /// De.: Anschlusspunkt des Kreislaufs 
    /// En.: Connection point of the hydraulic circuit
    /// </summary>
    public ConnectionPoint ConnectionPoint { get; set; } = new(null);
    /// <summary>
    /// De.: Das Muster, das aktuell belegt ist und welche Indizes des PatternConfig verwendet wurden 
    /// En.: The routing pattern that is currently filled with a circuit and which indices of the PatternConfig were used.
    /// </summary>
    public Pattern Pattern { get; set; } = new();
    public Boundary Boundary { get; set; } = new();
    public PatternOptions PatternOptions { get; set; } = new();
    public int SubSpaceIndex { get; set; } = -1;

    public bool IsConnectedToTree { get; set; }

    public override bool IsInitialized => true;

    /// <summary>
    /// Limits the connection point position to be inside the given room boundary
    /// If the connection point position lies outside the first room then the connection point is moved 
    /// to the closest point on the edge of the room
    /// </summary>
    /// <param name="rooms"></param>
    public void LimitConnectionPointToRoomBoundary(List<Space> rooms)
    {
        // If any room is not initialized nothing is moved; only the first room's outline is used
        // as the limit.
        if (!rooms.All(r => r.IsInitialized))
            return;

        // The room polygon is closed, so the last vertex links back to the first.
        PolyLine3 roomPoly = new PolyLine3(rooms.First().GetWorldPoints(), true);
        if (!roomPoly.IsInsidePolygon(ConnectionPointPosition, true))
        {
            ConnectionPointPosition = roomPoly.ClosestPoint(ConnectionPointPosition);
        }
    }

    /// <summary>
    /// Checks if there is an obstacle between <paramref name="toPoint"/> and the <see cref="ConnectionPointPosition"/>
    /// </summary>
    /// <param name="toPoint"></param>
    /// <param name="rooms"></param>
    /// <param name="obstacles">Tuple: (objectID, points)</param>
    public bool IsConnectionPointBlocked(Vector3 toPoint,
        List<Space>? rooms,
        List<(int, List<Vector3>)> obstacles)
    {
        bool connectionPointBlocked = false;

        // A target within 0.01 of the connection point counts as reached and is never blocked.
        if (ConnectionPointPosition.DistanceTo(toPoint) < 0.01f)
            return connectionPointBlocked;

        // Copies the list so that the rooms and this block are not added to the caller's obstacle
        // list.
        List<(int, List<Vector3>)> obstaclesIncludingRooms = obstacles.ToList();
        obstaclesIncludingRooms.AddRange((rooms ?? new List<Space>())
            .Select(r => (r.ObjectID, 
                r.GetWorldPolygon()
                    .Vertices.ToList()
                    .Select(v => new Vector3(v.X, v.Y, v.Z)).
                    ToList())));
        
        // Add this block itself if it is not already part of the obstacle list
        if (obstaclesIncludingRooms.All(o => o.Item1 != ObjectID))
        {
            List<Vector3> thisBlockAsPoly = this.PatternFilledAreaAsWorldCoords();
            obstaclesIncludingRooms.Add((ObjectID, thisBlockAsPoly));
        }
        
        LineSegment3 connectionLine = new LineSegment3(toPoint, ConnectionPointPosition);
            
        // Check if the connection line crosses an obstacle
        for(int i = 0; i < obstaclesIncludingRooms.Count; i++)
        {
            // Polygons with fewer than 3 distinct points cannot enclose an area and are skipped.
            if(obstaclesIncludingRooms[i].Item2.Distinct().Count() < 3)
                continue;
            
            PolyLine3 obstacle = new PolyLine3(obstaclesIncludingRooms[i].Item2, true);
            List<Vector3> intersectionPoints = new List<Vector3>();
            obstacle.IntersectWithLine(connectionLine, ref intersectionPoints, false);
            // Any single intersection with any polygon, room outlines included, marks the link as
            // blocked.
            if (intersectionPoints.Count > 0)
            {
                connectionPointBlocked = true;
                break;
            }
        }

        return connectionPointBlocked;
    }
    
    protected override void OnSizeChanged()
    {
        // Length is the sum of both segment lengths. Example: Width 2 and new Size.X 3 give ratio
        // 1.5, so Width becomes 3.
        float oldWidth = PatternOptions.Width;
        float oldLength = PatternOptions.FirstLength + PatternOptions.SecondLength;
        float widthRatio = (float)(Size.X / oldWidth);
        float lengthRatio = (float)(Size.Y / oldLength);

        //update pattern parameters only if the ratio is valid
        if (System.Math.Abs(widthRatio) > 0 && !float.IsNaN(widthRatio)) PatternOptions.Width *= widthRatio;
        if (System.Math.Abs(lengthRatio) > 0 && !float.IsNaN(lengthRatio))
        {
            PatternOptions.FirstLength *= lengthRatio;
            PatternOptions.SecondLength *= lengthRatio;
        }

        // Corner points are rebuilt after the pattern sizes are rescaled.
        Boundary.CornerPoints = this.ExtractBlockPoints();
    }
    
    /// <summary>
    /// En.: Returns the points of the pattern route in world coordinates.
    /// </summary>
    public List<Vector3> GetWorldPatternRoutes()
    {
        var spline = new List<Vector3>();
        spline.Capacity = Pattern.Route.Count;
        this.TransformToWorldCoords(Pattern.Route, spline);
        return spline;
    }

    public override Vector3 GetClosestPoint(Vector3 nPoint)
    {
        PolyLine3 blockPoly = new PolyLine3(this.PatternFilledAreaAsWorldCoords(), true);
        return blockPoly.ClosestPoint(nPoint);
    }

    public override Vector3 GetRandomPoint(float a0, float a1)
    {
        // a0 and a1 scale the radius and the full turn; the point is then pulled onto the block
        // outline.
        float radius = a0 * GetMaxRadius();
        double angle = 2 * System.Math.PI * a1;
        Vector3 rndP = new Vector3(Position.LocalValue.X, Position.LocalValue.Y, Position.LocalValue.Z) + new Vector3(radius * System.Math.Cos(angle), radius * System.Math.Sin(angle), 0);

        return GetClosestPoint(rndP);
    }
    
    public SimulationBlock Clone()
    {
        var simulationBlock = new SimulationBlock();
        bool csRes = false;
        
        // Loops until Copy succeeds; if the source stays flagged as being written, this never
        // returns.
        while (!csRes)
        {
            csRes = simulationBlock.Copy(this);
        }
        
        return simulationBlock;
    }
    
    public bool Equals(SimulationBlock other)
    {
        if (ObjectID != other.ObjectID) return false;
        if (FlagEnable != other.FlagEnable) return false;
        if (FlagValidBoundary != other.FlagValidBoundary) return false;
        if (ParentNodeIndex != other.ParentNodeIndex) return false;
        
        if (ChildrenNodeIndices.Count != other.ChildrenNodeIndices.Count) return false;
        for (int i = 0; i < other.ChildrenNodeIndices.Count; i++)
            if (ChildrenNodeIndices[i] != other.ChildrenNodeIndices[i]) return false;
        
        // The snapped world positions are compared, not the raw stored points.
        if (!ConnectionPointPosition.Equals(other.ConnectionPointPosition)) return false;
        if (!Boundary.Equals(other.Boundary)) return false;
        if (!Pattern.Equals(other.Pattern)) return false;
        if (!Position.LocalValue.Equals(other.Position.LocalValue)) return false;

        if (Rotation != other.Rotation) return false;
        // Only X and Y of the size are compared.
        if (!Size.ToPoint2D().Equals(other.Size.ToPoint2D())) return false;
        
        if (IsConnectedToTree != other.IsConnectedToTree) return false;
        if (SubSpaceIndex != other.SubSpaceIndex) return false;

        return true;
    }
    
    /// <summary>
    /// This is to handle a racers condition; sometimes the ChildrenNodeIndices copy will fail due to non-unique
    /// values in the list.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Copy(SimulationBlock other)
    {
        try
        {
            if (other.IsBeingWritten) return false;
            if (IsBeingRead) return false;

            // Existing children are detached first, and the ConnectionPoint is re-added below so
            // that it stays this block's only child.
            RemoveChildren();
            other.IsBeingRead = true;
            IsBeingWritten = true;
            
            ObjectID = other.ObjectID;
            FlagEnable = other.FlagEnable;
            FlagValidBoundary = other.FlagValidBoundary;
            ParentNodeIndex = other.ParentNodeIndex;
            
            // Takes a new list so later edits to the source's indices do not show up in the copy.
            ChildrenNodeIndices = other.ChildrenNodeIndices.ToList();
            
            AddChild(ConnectionPoint);
            ConnectionPoint.CopyFrom(other.ConnectionPoint);
            Pattern.CopyFrom(other.Pattern);
            Boundary.CopyFrom(other.Boundary);
            Position.CopyFrom(other.Position);

            Rotation = other.Rotation;
            // Only X and Y are copied; Z is always forced to 0, as in the constructor.
            Size = new Double3(other.Size.X, other.Size.Y, 0);
            
            PatternOptions.CopyFrom(other.PatternOptions);
            IsConnectedToTree = other.IsConnectedToTree;
            SubSpaceIndex = other.SubSpaceIndex;
            
            other.IsBeingRead = false;
            IsBeingWritten = false;
        }
        catch (Exception e)
        {
            other.IsBeingRead = false;
            IsBeingWritten = false;
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// De.: RoutingPipePoint für diesen SimulationBlock, wird aber letztendlich vom Rohrknoten gesetzt.
    /// En.: routing pipe point for this simulation block in world coordinates, but finally set by the pipe node.
    /// </summary>
    public Vector3 ConnectionPointPosition
    {
        get
        {
            Vector3 pLocal = ConnectionPoint.Position.LocalPoint;

            // The stored point is snapped to the nearest pattern point when the pattern gives one;
            // otherwise the stored local point is used.
            var (result, cMinPno) = Pattern.GetClosestPoint(pLocal);

            if (result)
            {
                pLocal = cMinPno;
            }

            return this.TransformToWorldCoords(pLocal);
        }
        set
        {
            // The setter stores the point in object coordinates without snapping; only the getter
            // snaps.
            Vector3 pLocal = this.TransformToObjectCoords(value);
            ConnectionPoint.Position.LocalPoint = pLocal;
        }
    }

    /// <summary>
    /// De.: 2D-Länge der Diagonalen.
    /// En.: 2D length of the diagonal
    /// </summary>
    /// <returns></returns>
    public float GetSize()
    {
        // Size Z is 0 for blocks built here, so this is the 2D diagonal. Example: 3 by 4 gives 5.
        return (float)new Vector3(Size[0], Size[1], Size[2]).Norm();
    }

    /// <summary>
    /// En.: Outer ellipse of the block with double width and length
    /// </summary>
    /// <returns></returns>
    public float GetMaxRadius()
    {
        // Example: a diagonal of 5 gives a radius of 3.75.
        return 0.75f * GetSize();
    }

    public void ApplyRigidTransformation(RigidTransformation3 cs)
    {
        Vector3 pTemp = default;
        Vector3 pRes = Position.LocalPoint;
        cs.TransformPoint(ref pRes, ref pTemp);
        Position.LocalPoint = pTemp;
        // Adds the transform's rotation angle, taken from its first column, converted from radians
        // to degrees.
        Rotation += System.Math.Atan2(cs.Rotation.row1[0], cs.Rotation.row0[0]) * (180.0 / System.Math.PI);
    }

    /// <summary>
    /// Returns the fill and normal pattern direction in world coords
    /// </summary>
    /// <returns></returns>
    public (Vector3 fill, Vector3 normal) GetPatternDirection()
    {
        Vector3 fill = PatternOptions.PatternDirection.GetDirection();
        // The normal is the fill direction turned 90 degrees. Exactly one of the two is negated,
        // which sets which side the fill goes to.
        Vector3 normal = new Vector3(-fill[1], fill[0], 0);
        if (PatternOptions.ReverseFillDirection)
        {
            fill.Negate();
        }
        else
        {
            normal.Negate();
        }
        normal = this.RotateToWorldCoords(normal);
        fill = this.RotateToWorldCoords(fill);
        return (fill, normal);
    }

    public double PatternAreaDistanceTo(Vector3 roomEntryWorld)
    {
        Vector3 coords = this.TransformToObjectCoords(roomEntryWorld);
        return Pattern.DistanceToFilledArea(coords);
    }
}
