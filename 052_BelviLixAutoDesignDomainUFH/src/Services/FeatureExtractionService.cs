/*
 * Turns a room and its obstacles into one flat float vector of 159 values. The room outline,
 * cold-wall corners, entry point and obstacle points are mapped into the room frame. They are
 * shifted by the room's per-axis minimum and put in clockwise order. Four blocks are then built
 * and joined: shape, room info, obstacles and user parameters. The shape block lists merged edges
 * from the corner nearest the origin, and a second pass negates the lengths of edges that start at
 * a cold-wall vertex. The other blocks scale positions against the extent from the vertex nearest
 * the origin and against fixed constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions;
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace BelviLix.AutoDesign.Domain.UFH.Services
{
  using MathNet.Numerics;

  public class FeatureExtractionService
  {
    /// <summary>
    /// Added to divisors so a zero moment, extent or perimeter does not divide by zero; it also
    /// pulls normalized values slightly below their exact ratio.
    /// </summary>
    private static readonly float MyEpsilon = 0.0001f;

    /// <summary>
    /// Fixed scales for room area and cold-wall segment count; maxObstacleCount also sets how many
    /// obstacles get slots in the obstacle block.
    /// </summary>
    static float maxRoomSize = 100f;
    static float maxExternalWallCount = 1f;
    static float maxObstacleCount = 2f;

    /// <summary>
    /// Writes a in base 2, left-padded with zeros to n digits, one int per digit: (2, 2) gives
    /// "10", so [1, 0]. Padding never shortens, so a value needing more than n digits returns more
    /// than n entries.
    /// </summary>
    static int[] IntToBinaryList(int a, int n)
    {
      var list = System.Convert.ToString(a, 2).PadLeft(n, '0').Select(c => int.Parse(c.ToString())).ToArray();
      return list;
    }

    /// <summary>
    /// Index of the previous vertex with wrap-around, so vertex 0's predecessor is the last vertex.
    /// </summary>
    private int PrePointID(int index, int polygonNodesLength)
    {
      var ret = index - 1;
      if (ret < 0)
      {
        ret = polygonNodesLength - 1;
      }

      return ret;
    }

    /// <summary>
    /// Index of the next vertex, wrapping the last vertex back to 0.
    /// </summary>
    private int NextPointID(int index, int polygonNodesLength)
    {
      var ret = index + 1;
      if (ret >= polygonNodesLength)
      {
        ret = 0;
      }

      return ret;
    }

    /// <summary>
    /// Rotation of 0..pointCount-1 that starts at upLeftPointIndex: a count of 5 with start 3 gives
    /// 3, 4, 0, 1, 2.
    /// </summary>
    private List<int> GetOrderedList(int pointCount, int upLeftPointIndex)
    {
      var orderedPointsIndices = new List<int>();
      for (int i = upLeftPointIndex; i < pointCount; i++)
      {
        orderedPointsIndices.Add(i);
      }

      for (int i = 0; i < upLeftPointIndex; i++)
      {
        orderedPointsIndices.Add(i);
      }

      return orderedPointsIndices;
    }

    /// <summary>
    /// Walks every vertex and returns angle-category counts and two lists of merged edges, one
    /// carrying the interior angle and one the outgoing direction. It also returns the index in
    /// those lists of the corner closest to refPoint, and the full perimeter. A near-straight
    /// vertex adds its outgoing length to the previous entry instead of opening one, so both lists
    /// always have the same length.
    /// </summary>
    private (Dictionary<string, int>, List<Dictionary<string, float>>, List<Dictionary<string, float>>, int, float)
      GetPolygonInfo(List<Vector3> polygonPoints, Vector3? refPoint)
    {
      if (polygonPoints == null) throw new ArgumentNullException(nameof(polygonPoints));
      if (polygonPoints.Count == 0)
        throw new ArgumentException("There are no points in the given polygon.", nameof(polygonPoints));


      // Without a reference point, the centroid from image moments is used (M10/M00, M01/M00);
      // epsilon keeps a zero-area polygon from dividing by zero.
      if (refPoint == null)
      {
        var polyCoordsForMoments = new float[polygonPoints.Count, 2];

        for (int i = 0; i < polygonPoints.Count; i++)
        {
          polyCoordsForMoments[i, 0] = (float)polygonPoints[i].X;
          polyCoordsForMoments[i, 1] = (float)polygonPoints[i].Y;
        }

        var m = OpenCvSharp.Cv2.Moments(polyCoordsForMoments);
        refPoint = new Vector3((float)(m.M10 / (m.M00 + MyEpsilon)), (float)(m.M01 / (m.M00 + MyEpsilon)), 0);
      }

      var polyInfoDict = new Dictionary<string, int>()
      {
        { "num_points", polygonPoints.Count },
        { "num_points_around_90", 0 },
        { "num_points_around_270", 0 },
        { "num_points_around_360", 0 },
        { "num_points_not_categorized", 0 }
      };

      var upLeftPointIndex = -1;
      var perimeter = 0f;
      var disAndAngelsList = new List<Dictionary<string, float>>();
      var disAndAngelsListForExtraIns = new List<Dictionary<string, float>>();
      var minDistance = float.MaxValue;

      for (int i = 0; i < polygonPoints.Count; i++)
      {
        var preID = PrePointID(i, polygonPoints.Count);
        var nextID = NextPointID(i, polygonPoints.Count);
        var current = polygonPoints[i];
        var pre = polygonPoints[preID];
        var next = polygonPoints[nextID];

        // Edges to the previous and next vertex, flattened to the XY plane; only dis1 keeps Z.
        var sub1 = new Vector3(pre.X - current.X, pre.Y - current.Y, 0);
        var sub2 = new Vector3(next.X - current.X, next.Y - current.Y, 0);
        var dis1 = new Vector3(current.X - refPoint.Value.X, current.Y - refPoint.Value.Y,
          current.Z - refPoint.Value.Z).Norm();
        // Length of the outgoing edge, the value stored or accumulated for this vertex.
        var dis = (float)sub2.Norm();
        sub1.Normalize();
        sub2.Normalize();
        // Direction of the outgoing edge against +X, made negative when the edge points toward -Y:
        // an edge along -Y gives -90.
        var angle1 = new Vector3(1, 0, 0).AngleTo(sub2) * 180d / System.Math.PI;

        if (sub2.Y < 0)
        {
          angle1 *= -1;
        }

        // Unsigned angle between the two edges, 0 to 180 at this point.
        var angle2 = sub1.AngleTo(sub2) * 180d / System.Math.PI;
        //variables angle1 and angle2 correspond to  angle interval 
        // (-180,180]
        // [0,360)
        var cal = new Point2f((float)((current.X + pre.X + next.X) / 3d),
          (float)((current.Y + pre.Y + next.Y) / 3d));

        // If the centroid of the prev-current-next triangle lies outside the polygon, the vertex
        // is reflex and its interior angle becomes 360 minus the measured one, e.g. 90 becomes
        // 270.
        if (OpenCvSharp.Cv2.PointPolygonTest(polygonPoints.Select(p => new Point2f((float)p.X, (float)p.Y)), cal,
              false) < 0)
        {
          angle2 = 360 - angle2;
        }

        // Tolerance is 15 degrees; near 0 and near 360 share one count, and anything else, such as
        // 135, is uncategorized.
        if (System.Math.Abs(angle2 - 90) <= 15)
        {
          polyInfoDict["num_points_around_90"] += 1;
        }
        else if (System.Math.Abs(angle2 - 270) <= 15)
        {
          polyInfoDict["num_points_around_270"] += 1;
        }
        else if (System.Math.Abs(angle2 - 360) <= 15 || System.Math.Abs(angle2) <= 15)
        {
          polyInfoDict["num_points_around_360"] += 1;
        }
        else
        {
          polyInfoDict["num_points_not_categorized"] += 1;
        }

        // Vertex 0 always opens an entry, so the list is never empty when a later near-straight
        // vertex adds to [^1]. The nearest corner is sought only among vertices that open entries.
        if (i == 0 || System.Math.Abs(angle2 - 180) > 10) /// 10 means it is a corner             
        {
          if (dis1 < minDistance)
          {
            upLeftPointIndex = disAndAngelsList.Count;
            minDistance = (float)dis1;
          }

          disAndAngelsList.Add(new Dictionary<string, float>() { { "dis", dis }, { "angle", (float)angle2 } });
          disAndAngelsListForExtraIns.Add(new Dictionary<string, float>() { { "dis", dis }, { "angle", (float)angle1 } });
        }
        else
        {
          // A vertex within 170 to 190 degrees lengthens the previous corner's edge instead of
          // adding one.
          disAndAngelsList[^1]["dis"] += dis;
          disAndAngelsListForExtraIns[^1]["dis"] += dis;
        }

        perimeter += dis;
      }

      return (polyInfoDict, disAndAngelsList, disAndAngelsListForExtraIns, upLeftPointIndex, perimeter);
    }

    /// <summary>
    /// Fills 100 floats from up to 50 merged edges, starting at the corner nearest (0, 0, 0). Each
    /// pair is edge length over perimeter, then direction over 180, in (-1, 1]. Corners past 50 are
    /// dropped and unused slots stay 0. For a 10 by 10 square each length is 0.25; an edge along +X
    /// gives 0 and one along -Y gives -0.5.
    /// </summary>
    private float[] GetShapeFeature(List<Vector3> points)
    {
      var (polyInfoDict, _, disAndAngelsListForExtraIns, upLeftPointIndex, perimeter) =
        GetPolygonInfo(points, new(0, 0, 0));

      var orderedPointsIndices = GetOrderedList(disAndAngelsListForExtraIns.Count, upLeftPointIndex);

      float[] finalFeatures = new float[50 * 2];
      int idx = 0;
      foreach (int orderedPointIndex in orderedPointsIndices)
      {
        if (idx < finalFeatures.Length)
        {
          finalFeatures[idx] = (float)(disAndAngelsListForExtraIns[orderedPointIndex]["dis"] / perimeter);
          finalFeatures[idx + 1] = (float)(disAndAngelsListForExtraIns[orderedPointIndex]["angle"] / 180);
          idx = idx + 2;
        }
      }

      return finalFeatures;
    }

    /// <summary>
    /// Returns list of indices of points from points list that are external walls representation
    /// </summary>
    /// <param name="coldWallCorners"> corners of external walls</param>
    /// <param name="points"> points list </param>
    /// <returns>Returns list of indices of points from points list that are external walls representation</returns>
    private (List<int>, List<int>) GetStartEndExternalWallsIndices(List<Vector3> coldWallCorners, List<Vector3> points)
    {
      // Item1 gets the nearest-vertex index of each segment's start, in segment order and possibly
      // repeated. Item2 gets each distinct start or end index once, in first-seen order. Fewer
      // than two corners leave both empty.
      var indicesExternalWall = new List<int>();
      var indicesStartEndExternalWall = new List<int>();

      for (int i = 0; i < coldWallCorners.Count - 1; i++)
      {
        var start = points.GetClosestPointIndex(coldWallCorners[i]);
        var end = points.GetClosestPointIndex(coldWallCorners[i + 1]);
        indicesExternalWall.Add(start);

        if (!indicesStartEndExternalWall.Contains(start))
        {
          indicesStartEndExternalWall.Add(start);
        }

        if (!indicesStartEndExternalWall.Contains(end))
        {
          indicesStartEndExternalWall.Add(end);
        }
      }

      return (indicesExternalWall, indicesStartEndExternalWall);
    }

    /// <summary>
    /// Negates the length slot of every shape-feature edge that starts at a cold-wall vertex,
    /// changing shapeFeatureArr in place and returning it. The slot index i is advanced per raw
    /// vertex so that it tracks the merged-edge layout.
    /// </summary>
    private float[] ApplyColdWallCorrectionOnShapeFeature(List<Vector3> rPoints, List<Vector3> coldWallCorners,
      float[] shapeFeatureArr)
    {
      var indicesExternalWall = GetStartEndExternalWallsIndices(coldWallCorners, rPoints).Item1;
      var upLeftPointIndex = rPoints.GetClosestPointIndex(new Vector3(0, 0, 0));
      // The order here comes from raw vertices, while the shape feature comes from merged edges.
      var orderedPointsIndices = GetOrderedList(rPoints.Count, upLeftPointIndex);

      var i = 0;
      foreach (int orderedPointIndex in orderedPointsIndices)
      {
        // A vertex within 10 degrees of straight (other than vertex 0) was merged by GetPolygonInfo
        // into the edge of the corner before it, so it shares that edge's slot.
        var current = rPoints[orderedPointIndex];
        var pre = rPoints[PrePointID(orderedPointIndex, rPoints.Count)];
        var next = rPoints[NextPointID(orderedPointIndex, rPoints.Count)];
        var toPre = new Vector3(pre.X - current.X, pre.Y - current.Y, 0);
        var toNext = new Vector3(next.X - current.X, next.Y - current.Y, 0);
        toPre.Normalize();
        toNext.Normalize();
        // Same 10-degree test as the merge rule in GetPolygonInfo, including the vertex 0
        // exception; the reflex flip there leaves the distance from 180 unchanged.
        if (orderedPointIndex != 0 && System.Math.Abs(toPre.AngleTo(toNext) * 180d / System.Math.PI - 180) <= 10)
        {
          // Stepping back two makes this vertex reuse its corner's slot; if the first vertex in
          // order is straight, i goes negative and the bounds check skips it.
          i = i - 2;
        }

        // The > 0 test keeps a slot shared by several cold-wall vertices from being negated back
        // to positive.
        if (i >= 0 && i < shapeFeatureArr.Length && indicesExternalWall.Contains(orderedPointIndex) && shapeFeatureArr[i] > 0)
        {
          shapeFeatureArr[i] = -shapeFeatureArr[i];
        }

        i = i + 2;
      }

      return shapeFeatureArr;
    }

    /// <summary>
    /// Vertex closest to the origin; it is the reference corner for every normalized position
    /// below.
    /// </summary>
    private static Vector3 GetUpLeftPointFromNotmalizedPoints(List<Vector3> points)
    {
      var upLeftPointIndex = points.GetClosestPointIndex(new Vector3(0, 0, 0));
      var upLeftPoint = points[upLeftPointIndex];
      return upLeftPoint;
    }

    /// <summary>
    /// Extent from the reference vertex to the per-axis maximum of all points, plus epsilon on each
    /// axis. It is smaller than the full box when the reference vertex is not at (0, 0, 0).
    /// </summary>
    private static Vector3 GetBBoxFromNotmalizedPoints(List<Vector3> points)
    {
      var bottomRightPoint = new Vector3(float.MinValue, float.MinValue, float.MinValue);
      points.ForEach(p =>
      {
        if (p.X > bottomRightPoint.X)
        {
          bottomRightPoint.X = (float)p.X;
        }

        if (p.Y > bottomRightPoint.Y)
        {
          bottomRightPoint.Y = (float)p.Y;
        }

        if (p.Z > bottomRightPoint.Z)
        {
          bottomRightPoint.Z = (float)p.Z;
        }
      });

      var upLeftPoint = GetUpLeftPointFromNotmalizedPoints(points);

      return new Vector3(bottomRightPoint.X - (float)upLeftPoint.X + MyEpsilon,
        bottomRightPoint.Y - (float)upLeftPoint.Y + MyEpsilon, bottomRightPoint.Z - (float)upLeftPoint.Z + MyEpsilon);
    }

    /// <summary>
    /// Builds 12 floats in this order: area over maxRoomSize, minimum-area-rectangle angle over
    /// 360, and cold-wall segment count over maxExternalWallCount. Then come cold-wall length over
    /// perimeter, the entry point x/y and up to three cold-wall endpoint positions. Positions are
    /// taken relative to the reference vertex and divided by the extent.
    /// </summary>
    private float[] GetGenralRoomInfoFeature(List<Vector3> rPoints, List<Vector3> coldWallCorners, Vector3 entryPoint)
    {
      // Unsigned area, divided by 1e6 before it is scaled by maxRoomSize.
      var polySize = OpenCvSharp.Cv2.ContourArea(rPoints.Select(p => new Point2f((float)p.X, (float)p.Y)), false) / 1e6;
      var rect = OpenCvSharp.Cv2.MinAreaRect(rPoints.Select(p => new Point2f((float)p.X, (float)p.Y)));
      var upLeftPoint = GetUpLeftPointFromNotmalizedPoints(rPoints);
      var bbox = GetBBoxFromNotmalizedPoints(rPoints);

      List<int> indicesStartEndExternalWall = GetStartEndExternalWallsIndices(coldWallCorners, rPoints).Item2;

      var upLeftPointIndex = rPoints.GetClosestPointIndex(new Vector3(0, 0, 0));
      var orderedPointsIndices = GetOrderedList(rPoints.Count, upLeftPointIndex);

      //append positions of external walls
      var externalWallFeatArr = new float[2 * 3]; // 2 is x,y * 3 points for external walls 
      var i = 0;
      // Endpoints are taken in vertex order from the reference vertex; only the first three
      // distinct ones fit, and missing ones stay 0.
      foreach (int orderedPointIndex in orderedPointsIndices)
      {
        if (i < externalWallFeatArr.Length && indicesStartEndExternalWall.Contains(orderedPointIndex))
        {
          externalWallFeatArr[i] = (float)((rPoints[orderedPointIndex].X - upLeftPoint.X) / (bbox.X + MyEpsilon));
          externalWallFeatArr[i + 1] = (float)((rPoints[orderedPointIndex].Y - upLeftPoint.Y) / (bbox.Y + MyEpsilon));
          i = i + 2;
        }
      }

      // Two cold-wall corners make one segment, giving 1 / 1.0001 ≈ 0.9999; no corners gives a
      // negative value.
      var finalFeatures = new float[]
      {
        (float)polySize / (maxRoomSize + MyEpsilon),
        rect.Angle / 360,
        (coldWallCorners.Count - 1) / (maxExternalWallCount + MyEpsilon)
      };

      // add entry point coordinates
      float[] entryFeatArr = new float[]
        { (float)((entryPoint.X - upLeftPoint.X) / (bbox.X + MyEpsilon)), (float)((entryPoint.Y - upLeftPoint.Y) / (bbox.Y + MyEpsilon)) };


      // add ratio of external walls to total perimeter
      var exWallPerimeter = 0d;
      // Sum of segment lengths from corner to corner in list order, without closing the loop.
      for (int k = 0; k < coldWallCorners.Count - 1; k++)
      {
        var start = coldWallCorners[k];
        var end = coldWallCorners[k + 1];

        exWallPerimeter += end.DistanceTo(start);
      }

      var totalPerimeter = 0d;
      // Closed perimeter: the last vertex connects back to vertex 0.
      for (int i1 = 0; i1 < rPoints.Count; i1++)
      {
        var start = rPoints[i1];
        var end = rPoints[i1 + 1 < rPoints.Count ? i1 + 1 : 0];
        var dis1 = end.DistanceTo(start);
        totalPerimeter += dis1;
      }

      float[] roomInfoArr = new float[]
      {
        (float)(exWallPerimeter / ((float)totalPerimeter + MyEpsilon))
      };

      // Fixed layout of 3 + 1 + 2 + 6 = 12 floats.
      var concatArray = new float[finalFeatures.Length + roomInfoArr.Length + entryFeatArr.Length + externalWallFeatArr.Length];
      finalFeatures.CopyTo(concatArray, 0);
      roomInfoArr.CopyTo(concatArray, finalFeatures.Length);
      entryFeatArr.CopyTo(concatArray, finalFeatures.Length + roomInfoArr.Length);
      externalWallFeatArr.CopyTo(concatArray, finalFeatures.Length + roomInfoArr.Length + entryFeatArr.Length);
      return concatArray;
    }

    /// <summary>
    /// 34 floats for at most two obstacles, each written as its point count over 8 and then up to
    /// eight x/y pairs. z advances only by what is written: a 4-point first obstacle fills indices
    /// 0 to 8, so the second starts at 9. Obstacles past the second are ignored.
    /// </summary>
    private float[] GetObstacleFeature(List<Vector3> rPoints, List<List<Vector3>> obsPoints)
    {
      var maxPointPerForHole = (float)8;
      var obsFeatArr = new float[((int)maxObstacleCount) * (((int)maxPointPerForHole) * 2 + 1)];
      var upLeftPoint = GetUpLeftPointFromNotmalizedPoints(rPoints);
      var bbox = GetBBoxFromNotmalizedPoints(rPoints);

      var z = 0;
      for (int h_i = 0; h_i < System.Math.Min(maxObstacleCount, (float)obsPoints.Count);
           h_i++)
      {
        int pointCount = obsPoints[h_i].Count();
        // Uses the full count, so a 12-point obstacle writes 1.5 even though only 8 points follow.
        obsFeatArr[z] = (float)pointCount / maxPointPerForHole;
        z = z + 1;
        // Only the first 8 points of each obstacle are written.
        foreach (var point in obsPoints[h_i].Take((int)maxPointPerForHole))
        {
          obsFeatArr[z] = (float)((point.X - upLeftPoint.X) / (bbox.X + MyEpsilon));
          z = z + 1;
          obsFeatArr[z] = (float)((point.Y - upLeftPoint.Y) / (bbox.Y + MyEpsilon));
          z = z + 1;
        }
      }

      return obsFeatArr;
    }

    /// <summary>
    /// 13 values: two bits for vertex count (5 or fewer gives 01, exactly 6 gives 10, more gives
    /// 00), a coarse bit and four routing-pattern bits. After them come the pattern direction x/y
    /// and four settings on fixed scales.
    /// </summary>
    private float[] GetUserParameterFeature(Space theRoom, List<Vector3> rPoints, Vector3 patternDirection)
    {
      var userParamFeat = new float[13];
      var i = 0;

      var numPoint = 0;
      if (rPoints.Count <= 5)
      {
        numPoint = 1;
      }

      if (rPoints.Count == 6)
      {
        numPoint = 2;
      }

      var p0 = IntToBinaryList(numPoint, 2);
      userParamFeat[i] = p0[0];
      userParamFeat[i + 1] = p0[1];
      i = i + 2;

      // Coarse means the target spacing equals the denser spacing.
      var isCoarse = (theRoom.TargetFillSpacing == theRoom.TargetDenserFillSpacing);
      userParamFeat[i] = IntToBinaryList(Convert.ToInt32(isCoarse), 1)[0];
      i = i + 1;


      // A pattern value above 15 yields more than four digits, of which only the leading four are
      // read.
      var patterDef = IntToBinaryList((ushort)theRoom.TargetRoutingPattern, 4);
      userParamFeat[i] = patterDef[0];
      userParamFeat[i + 1] = patterDef[1];
      userParamFeat[i + 2] = patterDef[2];
      userParamFeat[i + 3] = patterDef[3];
      i = i + 4;

      userParamFeat[i] = (float)patternDirection.X;
      userParamFeat[i + 1] = (float)patternDirection.Y;
      i = i + 2;

      // Settings larger than these divisors produce values above 1.
      userParamFeat[i] = theRoom.DistanceFromWall / 100f;
      userParamFeat[i + 1] = theRoom.TargetFillSpacing / 300f;
      userParamFeat[i + 2] = theRoom.TargetDenserFillSpacing / 300f;
      userParamFeat[i + 3] = theRoom.ColdAreaSize / 1000f;
      i = i + 4;

      return userParamFeat;
    }

    /// <summary>
    /// The room's own points fix minPoint, which then shifts the cold-wall corners, entry point and
    /// obstacles so all share one origin.
    /// </summary>
    public float[] GetRoomFeatures(Space theRoom, List<Obstacle> obstacles)
    {
      var roomFeatures = new List<float>();
      var invertCS = theRoom.GetNestedRigidTransformation();
      // Inverting the room's nested transformation gives the mapping applied to every world point
      // and to the wall direction below.
      invertCS.Invert();
      var wPoints = theRoom.GetWorldPoints().Distinct().ToList();
      // Passing null makes this call derive minPoint from the room outline; the later calls reuse
      // it.
      var (rPoints, minPoint) = ApplyCorrectionTo(wPoints, invertCS, null);
      var coldWallCorners = ApplyCorrectionTo(theRoom.GetWorldColdWallCornersList().Distinct().ToList(), invertCS,
        minPoint).Item1;
      var entryPoint = ApplyCorrectionTo(new List<Vector3> { (Vector3)theRoom.EntryPoint.GetWorldValue() }, invertCS, minPoint)
        .Item1[0];

      //Correct obstacles
      var obsPoints = new List<List<Vector3>>();
      for (var h_i = 0; h_i < obstacles.Count; h_i++)
      {
        obsPoints.Add(ApplyCorrectionTo(obstacles[h_i].GetWorldPolygon().GetPoints().Distinct().ToList(), invertCS,
          minPoint).Item1);
      }

      var patternDirection = new Vector3();
      var wallDirection = theRoom.GetWallDirection(new List<string> { "ColdWall", "Longest" });
      invertCS.TransformDirection(ref wallDirection, ref patternDirection);

      var shapeFeature = GetShapeFeature(rPoints);

      // Must follow GetShapeFeature, since it negates slots in the array that call returned.
      shapeFeature = ApplyColdWallCorrectionOnShapeFeature(rPoints, coldWallCorners, shapeFeature);

      var roomInfoFeature = GetGenralRoomInfoFeature(rPoints, coldWallCorners, entryPoint);
      var obsFeature = GetObstacleFeature(rPoints, obsPoints);
      var userParamFeat = GetUserParameterFeature(theRoom, rPoints, patternDirection);


      roomFeatures.AddRange(shapeFeature);
      roomFeatures.AddRange(roomInfoFeature);
      roomFeatures.AddRange(obsFeature);
      roomFeatures.AddRange(userParamFeat);

      return roomFeatures.ToArray();
    }

    /// <summary>
    /// If the minPoint is null, it will adjust the coordinates of the given list of points. The adjustment is the 
    /// addition/substraction of a constant number to all points such that the polygon of the points starts from (0, 0). This constant number 
    /// is chosen as the absolute value of the leftmost and the bottommost coordinates. Therefore, in the beginning  the adjusting points are 
    /// correspondig to the non-negative numbers. In the next call of method, a non-null value for minpoint is passed, which is being used 
    /// to adjust the points of a new polygon 
    /// </summary>
    /// <param name="wPoints"> Points of a polygon to be adjusted.</param>
    /// <param name="invertCS"> Transformation matrix </param>
    /// <param name="minPoint"> </param>
    /// <returns> Adjusted points of a polygon</returns>
    private (List<Vector3>, Vector3) ApplyCorrectionTo(List<Vector3> wPoints, RigidTransformation3 invertCS,
      Vector3? minPoint)
    {
      var points = new List<Vector3>();
      for (var i = 0; i < wPoints.Count; i++)
      {
        var rPoint = new Vector3();
        var point = wPoints[i];
        invertCS.TransformPoint(ref point, ref rPoint);
        points.Add(rPoint);
      }

      // Duplicates left after the transform are removed before GetSimplifiedPolygon runs.
      points = points.Distinct().ToList().GetSimplifiedPolygon();

      // Only the room's own call passes null; every other polygon reuses the room's minPoint so it
      // stays aligned with the room.
      if (minPoint == null)
      {
        var minPointX = points.MinBy(p => p.X).X;
        var minPointY = points.MinBy(p => p.Y).Y;
        var minPointZ = points.MinBy(p => p.Z).Z;
        minPoint = new Vector3(minPointX, minPointY, minPointZ);
      }

      // Subtracting min moves the minimum to the origin, whatever the signs of the minimums.
      points = points.Select(p => new Vector3(p.X - minPoint.Value.X, p.Y - minPoint.Value.Y,
        p.Z - minPoint.Value.Z)).ToList();

      // Enforcing clockwise order gives every polygon the same traversal direction, which the
      // shape and cold-wall passes depend on.
      if (!points.ArePointsClockWise())
      {
        points = points.CreateReversedOrderList();
      }

      return (points, minPoint.Value);
    }
  }
}
