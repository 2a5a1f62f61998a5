/*
 * Represents a simulation object with a full 3D placement that always reports itself initialized.
 * A rigid transformation moves its local position and adds the transform's rotation, split into X,
 * Y and Z angles in degrees, onto its current rotations. Copying and equality go to the base
 * class.
 */
using System;
using System.Runtime.CompilerServices;
using BelviLix.AutoDesign.Domain.Common.Interfaces;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.Common.Models;

public class Simulation3DObject : SimulationObject, ISimulationGeometry, ICopy<Simulation3DObject>,
    IEquatable<Simulation3DObject>
{
    public Simulation3DObject(ISimulatable parent) : base(parent)
    {
    }

    public override bool IsInitialized => true;

    public void ApplyRigidTransformation(RigidTransformation3 cs)
    {
        var xyz = default(Vector3);
        // Translation
        var localPoint = Position.LocalPoint;
        cs.TransformPoint(ref localPoint, ref xyz);
        Position.LocalPoint = xyz;

        // Rotation
        var theta0 = System.Math.Atan2(cs.Rotation.row2[1], cs.Rotation.row2[2]);
        var theta1 = System.Math.Atan2(cs.Rotation.row1[0], cs.Rotation.row0[0]);
        var cos = System.Math.Cos(theta1);
        var sin = System.Math.Sin(theta1);
        var ninTotal = -cs.Rotation.row2[0];
        var norm = System.Math.Abs(sin) > 0 ? cs.Rotation.row1[0] / sin : cs.Rotation.row0[0] / cos;
        var theta2 = System.Math.Atan2(ninTotal, norm);
        // The angles are converted to degrees and added to the existing rotations rather than
        // replacing them.
        RotationX += theta0 * (180 / System.Math.PI);
        RotationY += theta2 * (180 / System.Math.PI);
        RotationZ += theta1 * (180 / System.Math.PI);
    }

    public void CopyFrom(Simulation3DObject other)
    {
        base.CopyFrom(other);
    }

    public bool Equals(Simulation3DObject? other)
    {
        return base.Equals(other);
    }
}
