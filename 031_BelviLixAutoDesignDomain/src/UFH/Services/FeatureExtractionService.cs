/*
 * Builds a flat float vector that describes a room. The room outline, cold-wall corners, entry
 * point and each obstacle outline are moved into the room's local frame by the inverted nested
 * transformation. They are then shifted so the outline's per-axis minimum becomes the origin,
 * simplified and made clockwise. The minimum point is computed once from the outline and passed to
 * every other point set, so all of them share one origin. Four sections are computed separately
 * and joined in a fixed order: 100 shape values, 12 general values, 34 obstacle values and 13
 * user-parameter values, 159 in total.
 */
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Math.Models;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Services;

public class FeatureExtractionService {
    public float[] GetRoomFeatures(Space theRoom, List<Obstacle> obstacles) {
        var roomFeatureList = new List<float>();
        var transformation = theRoom.GetNestedRigidTransformation();
        // Inverting the nested rigid transformation makes it map world points into the room's own
        // frame, as if the room sat at identity.
        transformation.Invert();
        // Passing null makes ApplyCorrectionTo derive the minimum point from the outline itself.
        // The returned minPoint is reused below so that corners, the entry point and obstacles
        // line up with the outline.
        var (pointsList, minPoint) = ApplyCorrectionTo(theRoom.GetWorldPoints().Distinct().ToList(), transformation, null);
        var (coldWallCornersList, _) = ApplyCorrectionTo(theRoom.GetWorldColdWallCornersList().Distinct().ToList(), transformation, minPoint);
        var entryPoint = ApplyCorrectionTo([theRoom.EntryPoint.GetWorldValue()], transformation, minPoint).Item1[0];
        var obstaclesLists = new List<List<Vector3>>();
        for (int i = 0; i < obstacles.Count; i++) {
            var obstaclePointsList = ApplyCorrectionTo(obstacles[i]
                .GetWorldPolygon()
                .GetPoints().Distinct().ToList(), transformation, minPoint).Item1;
            obstaclesLists.Add(obstaclePointsList);
        }

        var patternDirection = new Vector3();
        // The direction of the wall selected by these two tags is turned into the local frame.
        // Only its X and Y later reach the user-parameter section.
        var longestWallDirection = theRoom.GetWallDirection(["ColdWall", "Longest"]);
        transformation.TransformDirection(ref longestWallDirection, ref patternDirection);
        var shapeFeature = GetShapeFeature(pointsList);
        // Flips the sign of the distance entries of corners that start a cold-wall segment, so the
        // shape section also marks external walls.
        shapeFeature = ApplyColdWallCorrectionOnShapeFeature(pointsList, coldWallCornersList, shapeFeature);
        var generalRoomInfosFeature = GetGenralRoomInfoFeature(pointsList, coldWallCornersList, entryPoint);
        var obstacleFeature = GetObstacleFeature(pointsList, obstaclesLists);
        var userParameterFeature = GetUserParameterFeature(theRoom, pointsList, patternDirection);

        // The concatenation order fixes each value's position in the result, so reordering these
        // calls changes the meaning of every later index.
        roomFeatureList.AddRange(shapeFeature);
        roomFeatureList.AddRange(generalRoomInfosFeature);
        roomFeatureList.AddRange(obstacleFeature);
        roomFeatureList.AddRange(userParameterFeature);

        return roomFeatureList.ToArray();
    }

    /// <summary>
    /// Normalisation divisors. Room area is divided by 100, cold-wall segment count by 1, and only
    /// the first 2 obstacles get slots in the obstacle section.
    /// </summary>
    static float maxRoomSize = 100;
    static float maxExternalWallCount = 1;
    static float maxObstacleCount = 2;

    /// <summary>
    /// Returns the binary digits of a, left-padded with zeros to n. For example, a=2 and n=4 gives
    /// "0010" and then [0,0,1,0]. PadLeft never truncates, so a value needing more than n bits
    /// yields a longer array.
    /// </summary>
    private static int[] IntToBinaryList(int a, int n) {
        return [.. Convert.ToString(a, 2).PadLeft(n, '0').Select(c => int.Parse(c.ToString()))];
    }

    /// <summary>
    /// Wraps to the last index, so for 5 points index 0 has predecessor 4.
    /// </summary>
    private int PrePointID(int index, int polygonNodesLength) {
        int preID = index - 1;
        if (preID < 0) {
            preID = polygonNodesLength - 1;
        }
        return preID;
    }

    /// <summary>
    /// Wraps to 0, so for 5 points index 4 has successor 0.
    /// </summary>
    private int NextPointID(int index, int polygonNodesLength) {
        int nextID = index + 1;
        if (nextID >= polygonNodesLength) {
            nextID = 0;
        }
        return nextID;
    }

    /// <summary>
    /// Rotates the indices 0..pointCount-1 to begin at the given index. For example, count 5 and
    /// start 2 gives 2,3,4,0,1.
    /// </summary>
    private List<int> GetOrderedList(int pointCount, int upLeftPointIndex) {
        var orderedList = new List<int>();
        for (int i = upLeftPointIndex; i < pointCount; i++) {
            orderedList.Add(i);
        }

        for (int i = 0; i < upLeftPointIndex; i++) {
            orderedList.Add(i);
        }
        return orderedList;
    }

    /// <summary>
    /// Walks the closed polygon once and returns five things: angle-bucket counts, a merged corner
    /// list with edge length and interior angle, a parallel list with edge length and signed
    /// direction angle, the merged-list index of the corner nearest refPoint, and the perimeter.
    /// </summary>
    private (Dictionary<string, int>, List<Dictionary<string, float>>, List<Dictionary<string, float>>, int, float) GetPolygonInfo(
        List<Vector3> polygonPoints,
        Vector3? refPoint
    ) {
        if (polygonPoints == null) {
            throw new ArgumentNullException(nameof(polygonPoints));
        }
        if (polygonPoints.Count == 0) {
            throw new ArgumentException("There are no points in the given polygon.", nameof(polygonPoints));
        }
        // With no reference point, the polygon centroid from image moments is used. Epsilon is
        // added to M00 so a zero-area outline does not divide by exact zero.
        if (refPoint == null) {
            float[,] floatPointsArray = new float[polygonPoints.Count, 2];
            for (int i = 0; i < polygonPoints.Count; i++) {
                floatPointsArray[i, 0] = (float)polygonPoints[i].X;
                floatPointsArray[i, 1] = (float)polygonPoints[i].Y;
            }
            var moments = Cv2.Moments(floatPointsArray);
            refPoint = new Vector3(
            x: (float)(moments.M10 / (moments.M00 + float.Epsilon)),
            y: (float)(moments.M01 / (moments.M00 + float.Epsilon)),
            z: 0
            );
        }

        var polygonInfo = new Dictionary<string, int> {
            { "num_points", polygonPoints.Count },
            { "num_points_around_90", 0 },
            { "num_points_around_270", 0 },
            { "num_points_around_360", 0 },
            { "num_points_not_categorized", 0 }
        };

        var maxAngleID = -1;
        var perimeterLength = 0f;
        var pointList = new List<Dictionary<string, float>>();
        var pointList2 = new List<Dictionary<string, float>>();
        var dis2refMin = float.MaxValue;

        for (int i = 0; i < polygonPoints.Count; i++) {
            var preID = PrePointID(i, polygonPoints.Count);
            var nextID = NextPointID(i, polygonPoints.Count);
            var cur_point = polygonPoints[i];
            var pre_point = polygonPoints[preID];
            var next_point = polygonPoints[nextID];
            var vec_prev_point = new Vector3(
                pre_point.X - cur_point.X,
                pre_point.Y - cur_point.Y,
                0
            );
            var vec_next_point = new Vector3(
                next_point.X - cur_point.X,
                next_point.Y - cur_point.Y,
                0
            );
            var dis2ref = new Vector3(
                cur_point.X - ((Vector3)refPoint).X,
                cur_point.Y - ((Vector3)refPoint).Y,
                cur_point.Z - ((Vector3)refPoint).Z
            ).Norm();

            // Length of the edge from this point to the next, taken before normalising the vector.
            var vecNormLength = (float)vec_next_point.Norm();
            vec_prev_point.Normalize();
            vec_next_point.Normalize();
            // AngleTo gives an unsigned angle. Negating it when the edge points toward negative Y
            // yields a signed direction, so an edge along (0,-1) gives -90.
            var angle_with_x_rad = new Vector3(1, 0, 0).AngleTo(vec_next_point);
            var angle_with_x = angle_with_x_rad * 180 / System.Math.PI;
            if (vec_next_point.Y < 0) {
                angle_with_x *= -1;
            }

            // The angle between the two neighbour edges is at most 180. The centroid of the
            // prev/cur/next triangle falls outside the polygon at a reflex corner, so the angle
            // becomes 360 minus it. An L-shaped room's inner corner therefore reads 270 rather
            // than 90.
            var angle_rad = vec_prev_point.AngleTo(vec_next_point);
            var angle = angle_rad * 180 / System.Math.PI;
            var contour2fLn = polygonPoints.Select(p => new Point2f((float)p.X, (float)p.Y));
            var center2fPoint = new Point2f(
                (float)(cur_point.X + pre_point.X + next_point.X) / 3,
                (float)(cur_point.Y + pre_point.Y + next_point.Y) / 3
                );
            var pointOutOfPolygonDistance = Cv2.PointPolygonTest(contour2fLn, center2fPoint, false);
            if (pointOutOfPolygonDistance < 0) {
                angle = 360 - angle;
            }

            // Corners are bucketed with a ±15° tolerance. Near-0 and near-360 corners share one
            // bucket, and anything else is uncategorised.
            if (System.Math.Abs(angle - 90) <= 15) {
                polygonInfo["num_points_around_90"] += 1;
            } else if (System.Math.Abs(angle - 270) <= 15) {
                polygonInfo["num_points_around_270"] += 1;
            } else if (System.Math.Abs(angle - 360) <= 15 || System.Math.Abs(angle) <= 15) {
                polygonInfo["num_points_around_360"] += 1;
            } else {
                polygonInfo["num_points_not_categorized"] += 1;
            }

            // A point within 10° of straight is not a corner: its edge length is added to the
            // previous entry instead. Point 0 always opens an entry, so both lists are never
            // indexed while empty.
            if (i == 0 || System.Math.Abs(angle - 180) > 10) {
                if (dis2ref < dis2refMin) {
                    // The index is taken before Add, so it refers to the merged list and not to
                    // polygonPoints.
                    maxAngleID = pointList.Count;
                    dis2refMin = (float)dis2ref;
                }

                pointList.Add(new Dictionary<string, float> { { "dis", vecNormLength }, { "angle", (float)angle } });
                pointList2.Add(new Dictionary<string, float> { { "dis", vecNormLength }, { "angle", (float)angle_with_x } });
            } else {
                pointList[pointList.Count - 1]["dis"] += vecNormLength;
                pointList2[pointList2.Count - 1]["dis"] += vecNormLength;
            }

            perimeterLength += vecNormLength;
        }

        return (polygonInfo, pointList, pointList2, maxAngleID, perimeterLength);
    }

    /// <summary>
    /// Fills up to 50 (length/perimeter, direction/180) pairs. They start at the merged corner
    /// nearest the origin and follow the clockwise order. Slots beyond the corner count stay 0, and
    /// corners beyond 50 are dropped.
    /// </summary>
    private float[] GetShapeFeature(List<Vector3> points) {
        var shapeFeature = new float[100];
        var (_, _, pointList2, maxAngleID, perimeterLength) = GetPolygonInfo(points, new Vector3(0, 0, 0));

        var orderedList = GetOrderedList(pointList2.Count, maxAngleID);

        var currentIndex = 0;
        foreach (var pointIndex in orderedList) {
            // The length is even and the index grows by 2, so currentIndex+1 is always in range
            // when currentIndex is.
            if (currentIndex < shapeFeature.Length) {
                shapeFeature[currentIndex] = pointList2[pointIndex]["dis"] / perimeterLength;
                shapeFeature[currentIndex + 1] = pointList2[pointIndex]["angle"] / 180;
                currentIndex += 2;
            }
        }

        return shapeFeature;
    }

    /// <summary>
    /// Maps each cold-wall corner to its nearest outline vertex. The first list holds the start
    /// vertex of each consecutive corner pair, so the last corner is excluded. The second holds
    /// every touched vertex once, in first-seen order. Fewer than two corners gives two empty
    /// lists.
    /// </summary>
    private (List<int>, List<int>) GetStartEndExternalWallsIndices(List<Vector3> coldWallCorners, List<Vector3> points) {
        var occurancesList = new List<int>();
        var occurancesSetList = new List<int>();
        for (int i = 0; i < coldWallCorners.Count - 1; i++) {
            var pt1Index = points.GetClosestPointIndex(coldWallCorners[i]);
            var pt2Index = points.GetClosestPointIndex(coldWallCorners[i + 1]);
            occurancesList.Add(pt1Index);
            if (!occurancesSetList.Contains(pt1Index)) {
                occurancesSetList.Add(pt1Index);
            }

            if (!occurancesSetList.Contains(pt2Index)) {
                occurancesSetList.Add(pt2Index);
            }
        }
        return (occurancesList, occurancesSetList);
    }

    /// <summary>
    /// Slot 2k is matched to the k-th raw outline vertex counted from the vertex nearest the
    /// origin. Its value is negated when that vertex starts a cold-wall segment.
    /// </summary>
    private float[] ApplyColdWallCorrectionOnShapeFeature(List<Vector3> rPoints, List<Vector3> coldWallCorners, float[] shapeFeatureArr) {
        var (externalWallsHorLine, _) = GetStartEndExternalWallsIndices(coldWallCorners, rPoints);
        var upLeftPoint = rPoints.GetClosestPointIndex(new Vector3(0, 0, 0));
        var orderedList = GetOrderedList(rPoints.Count, upLeftPoint);

        var currentIndex = 0;
        foreach (int pointIndex in orderedList) {
            if (currentIndex < shapeFeatureArr.Length && externalWallsHorLine.Contains(pointIndex)) {
                shapeFeatureArr[currentIndex] = -shapeFeatureArr[currentIndex];
            }
            // Advances on every vertex, matched or not, so the sign only ever lands on the even
            // (distance) slots.
            currentIndex += 2;
        }

        return shapeFeatureArr;
    }

    /// <summary>
    /// NOTE:점의 좌표는 항상 minimum 좌표값을 0, 0, 0으로 하고 있기때문에 (0, 0, 0) 점이 최좌상단 좌표를 가질 수밖에 없다.
    /// </summary>
    private static Vector3 GetUpLeftPointFromNotmalizedPoints(List<Vector3> points) {
        // Returns the outline vertex closest to the origin. Later sections use it as the origin
        // for normalised coordinates.
        var upLeftPointIndex = points.GetClosestPointIndex(new Vector3(0, 0, 0));
        return points[upLeftPointIndex];
    }

    /// <summary>
    /// The extent runs from the up-left vertex to the per-axis maximum. For example, a 4000×3000
    /// rectangle at the origin gives (4000, 3000, ε). Epsilon is added so a zero extent never
    /// divides by exact zero.
    /// </summary>
    private static Vector3 GetBBoxFromNotmalizedPoints(List<Vector3> points) {
        var bottomRightPoint = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        points.ForEach(p => {
            if (p.X > bottomRightPoint.X) {
                bottomRightPoint.X = (float)p.X;
            }
            if (p.Y > bottomRightPoint.Y) {
                bottomRightPoint.Y = (float)p.Y;
            }
            if (p.Z > bottomRightPoint.Z) {
                bottomRightPoint.Z = (float)p.Z;
            }
        });
        var upLeftPoint = GetUpLeftPointFromNotmalizedPoints(points);
        var unitPoint = new Vector3(float.Epsilon, float.Epsilon, float.Epsilon);
        var bbox = new Vector3(
            bottomRightPoint.X - (float)upLeftPoint.X + unitPoint.X,
            bottomRightPoint.Y - (float)upLeftPoint.Y + unitPoint.Y,
            bottomRightPoint.Z - (float)upLeftPoint.Z + unitPoint.Z
            );

        return bbox;
    }

    /// <summary>
    /// Packs 12 values. These are area/100, the minimum-area-rectangle angle/360, cold-wall segment
    /// count, and cold-wall length over perimeter. Next come the entry point's normalised X and Y.
    /// Last are up to three cold-wall vertices as normalised X/Y pairs.
    /// </summary>
    private float[] GetGenralRoomInfoFeature(List<Vector3> rPoints, List<Vector3> coldWallCorners, Vector3 entryPoint) {
        // The contour area is divided by 1e6, so with millimetre coordinates the value is in
        // square metres. A 4000×3000 outline gives 12, and the feature becomes 0.12.
        var areaSizeM2 = Cv2.ContourArea(rPoints.Select(p => new Point2f((float)p.X, (float)p.Y))) / 1e6;
        var minRect = Cv2.MinAreaRect(rPoints.Select(p => new Point2f((float)p.X, (float)p.Y)));
        var upLeftPoint = GetUpLeftPointFromNotmalizedPoints(rPoints);
        var bbox = GetBBoxFromNotmalizedPoints(rPoints);
        var coldWallExternalVerticesList = GetStartEndExternalWallsIndices(coldWallCorners, rPoints).Item2;

        var upLeftPoint10 = rPoints.GetClosestPointIndex(new Vector3(0, 0, 0));
        var orderedList = GetOrderedList(rPoints.Count, upLeftPoint10);

        var wallExternalVerticesList = new float[6];
        var currentIndex = 0;
        foreach (int pointIndex in orderedList) {
            // Only the first three cold-wall vertices, met in outline order from the vertex
            // nearest the origin, are kept. Their coordinates fall in 0..1 of the bounding box.
            if (currentIndex < wallExternalVerticesList.Length && coldWallExternalVerticesList.Contains(pointIndex)) {
                wallExternalVerticesList[currentIndex] = (float)((rPoints[pointIndex].X - upLeftPoint.X) / bbox.X);
                wallExternalVerticesList[currentIndex + 1] = (float)((rPoints[pointIndex].Y - upLeftPoint.Y) / bbox.Y);
                currentIndex += 2;
            }
        }

        var entryPt = new float[]
        {
            (float)((entryPoint.X - upLeftPoint.X) / bbox.X),
            (float)((entryPoint.Y - upLeftPoint.Y) / bbox.Y)
        };

        var externalWallsLength = 0.0;
        // The cold-wall chain is open, so only consecutive corners are summed, with no closing
        // segment.
        for (int i = 0; i < coldWallCorners.Count - 1; i++) {
            var pt1 = coldWallCorners[i];
            var pt2 = coldWallCorners[i + 1];
            externalWallsLength += pt2.DistanceTo(pt1);
        }

        var totalWallsLength = 0.0;
        // The outline is closed, so the last vertex wraps to the first.
        for (int i = 0; i < rPoints.Count; i++) {
            var pt1 = rPoints[i];
            var pt2 = rPoints[i + 1 < rPoints.Count ? i + 1 : 0];
            var distance = pt2.DistanceTo(pt1);
            totalWallsLength += distance;
        }

        var roomInfoArr = new float[]
        {
            (float)areaSizeM2 / (maxRoomSize + float.Epsilon),
            minRect.Angle / 360,
            (coldWallCorners.Count - 1) / (maxExternalWallCount + float.Epsilon),
            (float)externalWallsLength / ((float)totalWallsLength + float.Epsilon)
        };

        var combinedArr = new float[roomInfoArr.Length + entryPt.Length + wallExternalVerticesList.Length];
        roomInfoArr.CopyTo(combinedArr, 0);
        entryPt.CopyTo(combinedArr, roomInfoArr.Length);
        wallExternalVerticesList.CopyTo(combinedArr, roomInfoArr.Length + entryPt.Length);
        return combinedArr;
    }

    private float[] GetObstacleFeature(
        List<Vector3> rPoints, List<List<Vector3>> obsPoints
    ) {
        // Room for 2 obstacles of 17 values each: vertex count/8 followed by up to 8 normalised
        // X/Y pairs. Entries are packed back to back, so an obstacle with fewer than 8 vertices
        // leaves no gap. The next obstacle's count follows its last pair, and trailing slots stay
        // zero.
        var obstacleMaxPtCount = 8;
        var obstacleArr = new float[(int)maxObstacleCount * ((int)obstacleMaxPtCount * 2 + 1)];
        var upLeftPoint = GetUpLeftPointFromNotmalizedPoints(rPoints);
        var bbox = GetBBoxFromNotmalizedPoints(rPoints);

        var index = 0;
        for (int i = 0; i < System.Math.Min(maxObstacleCount, obsPoints.Count); i++) {
            var obsPCount = obsPoints[i].Count();
            // The count uses every vertex, so an obstacle with more than 8 vertices gives a value
            // above 1 even though only 8 pairs are written.
            obstacleArr[index] = (float)obsPCount / (float)obstacleMaxPtCount;
            index++;
            // Only the first 8 vertices of each obstacle are written.
            foreach (var vertex in obsPoints[i].Take(obstacleMaxPtCount)) {
                obstacleArr[index] = (float)((vertex.X - upLeftPoint.X) / bbox.X);
                index++;
                obstacleArr[index] = (float)((vertex.Y - upLeftPoint.Y) / bbox.Y);
                index++;
            }
        }
        return obstacleArr;
    }

    /// <summary>
    /// Packs 13 values: a 2-bit vertex-count code, a fill-spacing-equal bit, a 4-bit routing
    /// pattern code, the pattern direction's X and Y, and four scaled spacing and size parameters.
    /// </summary>
    private float[] GetUserParameterFeature(Space theRoom, List<Vector3> rPoints, Vector3 patternDirection) {
        var userParamArr = new float[13];
        var index = 0;
        var verticesCountB = 0;
        // The code is 01 for at most 5 vertices and 10 for exactly 6, and every larger outline
        // falls through to 00.
        if (rPoints.Count <= 5) {
            verticesCountB = 1;
        }

        if (rPoints.Count == 6) {
            verticesCountB = 2;
        }

        var verticesCountBList = IntToBinaryList(verticesCountB, 2);
        userParamArr[index++] = verticesCountBList[0];
        userParamArr[index++] = verticesCountBList[1];

        // The bit is 1 only when the normal and denser fill spacings are equal.
        var filledSpacingB = theRoom.TargetFillSpacing == theRoom.TargetDenserFillSpacing;
        userParamArr[index++] = IntToBinaryList(Convert.ToInt32(filledSpacingB), 1)[0];

        // The pattern value is written as 4 bits, most significant first. A value above 15
        // produces more digits, and only the first four are read.
        var patternCode = IntToBinaryList((ushort)theRoom.TargetRoutingPattern, 4);
        userParamArr[index++] = patternCode[0];
        userParamArr[index++] = patternCode[1];
        userParamArr[index++] = patternCode[2];
        userParamArr[index++] = patternCode[3];

        userParamArr[index++] = (float)patternDirection.X;
        userParamArr[index++] = (float)patternDirection.Y;

        // Fixed divisors scale these room parameters: 100, 300, 300 and 1000.
        userParamArr[index++] = theRoom.DistanceFromWall / 100;
        userParamArr[index++] = theRoom.TargetFillSpacing / 300;
        userParamArr[index++] = theRoom.TargetDenserFillSpacing / 300;
        userParamArr[index++] = theRoom.ColdAreaSize / 1000;

        return userParamArr;
    }

    /// <summary>
    /// Transforms the points into the room frame, removes duplicates, and simplifies the result as
    /// a polygon. It then subtracts minPoint, deriving it from this set's per-axis minima when it
    /// is null, and reverses the order if the points are not clockwise. The minPoint actually used
    /// is returned so the caller can share it with later point sets.
    /// </summary>
    private (List<Vector3>, Vector3) ApplyCorrectionTo(List<Vector3> wPoints, RigidTransformation3 invertCS, Vector3? minPoint) {
        var pointsList = new List<Vector3>();
        // In coordinates of the room/obstacle (as if the room was in Identity)
        for (int i = 0; i < wPoints.Count; i++) {
            var localPoint = new Vector3();
            var wp = wPoints[i];
            invertCS.TransformPoint(ref wp, ref localPoint);
            pointsList.Add(localPoint);
        }
        pointsList = Space.GetSimplifiedPolygon(pointsList.Distinct().ToList());

        // Normalisation of wall points with minimal points
        if (minPoint == null) {
            minPoint = new Vector3(
            pointsList.MinBy(p => p.X).X,
            pointsList.MinBy(p => p.Y).Y,
            pointsList.MinBy(p => p.Z).Z
            );
        }

        // PointListInLocalNormalized
        pointsList = pointsList.Select(p => new Vector3(
            p.X - ((Vector3)minPoint).X,
            p.Y - ((Vector3)minPoint).Y,
            p.Z - ((Vector3)minPoint).Z
        )).ToList();

        // 시계방향이 아니면 시계방향으로 변경
        if (!pointsList.ArePointsClockWise()) {
            pointsList = pointsList.CreateReversedOrderList();
        }

        return (pointsList, (Vector3)minPoint);
    }
}
