/*
 * Maps points and directions between an ISimulatable's local frame and the world frame, using two
 * parallel families. MathNet CoordinateSystem serves Point2D, Vector2D and Point3D, and
 * RigidTransformation3 serves Vector3. Both build an object's frame from RotationZ in degrees
 * about Z plus Position.LocalValue X/Y, then compose it with each ancestor's frame up the Parent
 * chain. The world-to-object methods invert the composed transform, while the object-to-world
 * methods apply it directly. A single static CoordinateTransformerService does the actual mapping
 * for every call.
 */
using BelviLix.AutoDesign.Domain.Common.Services;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using MathNet.Spatial.Units;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.Common.Extensions;

public static class SimulatableExtensions
{
    private static CoordinateTransformerService _transformerService = new CoordinateTransformerService();

    public static Point2D[] TransformToObjectCoords(this ISimulatable simu, Point2D[] worldPoints)
    {
        var simuWorldTf = simu.GetNestedTransform();

        // The value returned by Invert is used here, so the composed frame itself is left
        // unchanged.
        var revSimuTf = simuWorldTf.Invert(); //<= invert transform

        return _transformerService.TransformToCoordinateSystem(revSimuTf, worldPoints);
    }

    public static void TransformToObjectCoords(this ISimulatable simu, List<Vector3> worldPoints, List<Vector3> objectPoints)
    {
        var transformMat = simu.GetNestedRigidTransformation();

        // Invert is called as a statement with its result unused, so it works on transformMat
        // itself. Only after this does the matrix map world points back into object coordinates.
        transformMat.Invert();
        _transformerService.TransformToCoordinateSystem(transformMat, worldPoints, objectPoints);
    }

    public static Point2D TransformToObjectCoords(this ISimulatable simu, Point2D worldPoint)
    {
        var simuWorldTf = simu.GetNestedTransform();

        var revSimuTf = simuWorldTf.Invert();

        return _transformerService.TransformToCoordinateSystem(revSimuTf, worldPoint);
    }

    public static Vector3 TransformToObjectCoords(this ISimulatable simu, Vector3 worldPoint)
    {
        var worldCsMat = simu.GetNestedRigidTransformation();

        worldCsMat.Invert();
        var transformedPoint = new Vector3();
        // The result is written through the ref argument into the freshly created
        // transformedPoint.
        _transformerService.TransformToCoordinateSystem(worldCsMat, worldPoint, ref transformedPoint);
        return transformedPoint;
    }

    public static Point2D[] TransformToWorldCoords(this ISimulatable simu, Point2D[] localPoints)
    {
        var simuWorldTf = simu.GetNestedTransform();

        return _transformerService.TransformToCoordinateSystem(simuWorldTf, localPoints);
    }

    public static void TransformToWorldCoords(this ISimulatable simu, List<Vector3> objectPoints, List<Vector3> worldPoints)
    {
        var transformMat = simu.GetNestedRigidTransformation();

        _transformerService.TransformToCoordinateSystem(transformMat, objectPoints, worldPoints);
    }

    public static List<Point2D[]> TransformToWorldCoords(this ISimulatable simu, Point2D[][] localPointsArr)
    {
        var returnlist = new List<Point2D[]>();
        // The nested transform is computed once and then reused for every array, instead of
        // walking the parent chain per array.
        var simuWorldTf = simu.GetNestedTransform();

        for (int i = 0; i < localPointsArr.Length; i++)
        {
            returnlist.Add(_transformerService.TransformToCoordinateSystem(simuWorldTf, localPointsArr[i]));
        }

        return returnlist;
    }

    public static Point2D TransformToWorldCoords(this ISimulatable simu, Point2D localPoint)
    {
        var simuWorldTf = simu.GetNestedTransform();

        return _transformerService.TransformToCoordinateSystem(simuWorldTf, localPoint);
    }

    public static Vector3 TransformToWorldCoords(this ISimulatable simu, Vector3 localPoint)
    {
        var worldCsMat = simu.GetNestedRigidTransformation();

        var transformedPoint = new Vector3();
        _transformerService.TransformToCoordinateSystem(worldCsMat, localPoint, ref transformedPoint);
        return transformedPoint;
    }

    public static Vector3 RotateToWorldCoords(this ISimulatable simu, Vector3 localVector)
    {
        var worldCsMat = simu.GetNestedRigidTransformation();

        var transformedPoint = new Vector3();
        // This uses RotateToCoordinateSystem rather than TransformToCoordinateSystem, so it
        // differs from the Vector3 point overload above.
        _transformerService.RotateToCoordinateSystem(worldCsMat, localVector, ref transformedPoint);
        return transformedPoint;
    }

    public static Vector2D TransformToWorldCoords(this ISimulatable simu, Vector2D localDir)
    {
        var simuWorldTf = simu.GetNestedTransform();

        return _transformerService.TransformToCoordinateSystem(simuWorldTf, localDir);
    }

    public static Point3D TransformToWorldCoords(this ISimulatable simu, Point3D localPoint)
    {
        var simuWorldTf = simu.GetNestedTransform();

        return _transformerService.TransformToCoordinateSystem(simuWorldTf, localPoint);
    }

    /// <summary>
    /// Starts from the object's own frame and applies each ancestor's frame in turn, nearest parent
    /// first. The counter breaks after the eleventh ancestor, because limit reaches 11, which is
    /// greater than 10. As a result, a cyclic or very deep Parent chain stops there instead of
    /// looping forever.
    /// </summary>
    public static CoordinateSystem GetNestedTransform(this ISimulatable simu)
    {
        var parSimu = simu.Parent;
        var transform = simu.GetCoordinateSystem();

        var limit = 0;
        while (parSimu != null)
        {
            var parTf = parSimu.GetCoordinateSystem();
            transform = transform.TransformBy(parTf);
            parSimu = parSimu.Parent;
            limit++;
            if (limit > 10)
                break;
        }

        return transform;
    }

    public static RigidTransformation3 GetNestedRigidTransformation(this ISimulatable simu)
    {
        var parSimu = simu.Parent;
        var transform = simu.GetRigidTransformation();

        var limit = 0;
        while (parSimu != null)
        {
            var parTf = parSimu.GetRigidTransformation();
            // TransformBy's result is not assigned, so composition relies on it updating transform
            // in place. It is the same child-to-parent order as GetNestedTransform.
            transform.TransformBy(ref parTf);
            parSimu = parSimu.Parent;
            limit++;
            if (limit > 10)
                break;
        }

        return transform;
    }

    public static RigidTransformation3 GetRigidTransformation(this ISimulatable simu)
    {
        var normal = new Vector3(0, 0, 1);
        // Converts degrees to radians. For example, RotationZ = 90 gives π/2.
        var rot = simu.RotationZ * System.Math.PI / 180.0;
        // Translation in Z is always zero, so every frame stays in the XY plane.
        var translate = new Vector3(simu.Position.LocalValue.X, simu.Position.LocalValue.Y, 0);

        var rotationMatrix = new RotationMatrix3(rot, normal);
        return new RigidTransformation3(translate, rotationMatrix);

    }

    public static CoordinateSystem GetCoordinateSystem(this ISimulatable simu)
    {
        var normal = UnitVector3D.Create(0, 0, 1);

        var coordinateSys = new CoordinateSystem();
        // The rotation is built first and the origin set afterwards, so the translation is not
        // itself rotated.
        var tempCoordinate = coordinateSys.RotateCoordSysAroundVector(normal, Angle.FromDegrees(simu.RotationZ));

        var translateBy = new Vector3D(simu.Position.LocalValue.X, simu.Position.LocalValue.Y, 0);

        var finalCoordinateSys = tempCoordinate.SetTranslation(translateBy);
        return finalCoordinateSys;
    }


}
