/*
 * Base class for scene objects that form a parent/child tree, each with a position, a size, a
 * rotation as three angles and an ObjectID. Setting Size calls OnSizeChanged whenever the size
 * actually differs. AddChild and RemoveChild re-express a geometry child's coordinates between
 * world space and this parent's local space using the nested rigid transformation. Equality
 * compares size, world position and rotation, then falls back to ObjectID, which is also the hash
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Interfaces;
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions;

namespace BelviLix.AutoDesign.Domain.Common.Models;

public abstract class SimulationObject : ISimulatable, ITransformationParent, ICopy<SimulationObject>, IEquatable<SimulationObject>, IEquatable<ISimulatable>
{
    protected List<ISimulatable> _children;

    private Double3 _size;

    ITransformable<Math.Interfaces.Models.IVector3<double>> ISimulatable.Position => Position;

    public SimulationPosition Position { get; }

    Math.Interfaces.Models.IDouble3 ISimulatable.Size
    {
        get => Size;
        set => Size = (Double3)value;
    }

    public Double3 Size
    {
        get => _size;

        set
        {
            // _size is null on the first assignment from the constructor, so that call counts as a
            // change and OnSizeChanged runs before any derived constructor body. Later, components
            // within the IsAlmostEqual tolerance do not count as a change.
            var sizeChanged = _size?.X.IsAlmostEqual(value.X) != true ||
                _size?.Y.IsAlmostEqual(value.Y) != true ||
                _size?.Z.IsAlmostEqual(value.Z) != true;

            _size = value;

            if (sizeChanged)
            {
                OnSizeChanged();
            }
        }
    }

    protected virtual void OnSizeChanged() { }

    public abstract bool IsInitialized { get; }

    /// <summary>
    /// The tuple is ordered (X, Y, Z); each RotationX/Y/Z setter rebuilds the whole tuple, keeping
    /// the other two angles.
    /// </summary>
    public (double, double, double) Rotation { get; set; }

    public double RotationZ
    {
        get => Rotation.Item3;
        set => Rotation = (Rotation.Item1, Rotation.Item2, value);
    }

    public double RotationY
    {
        get => Rotation.Item2;
        set => Rotation = (Rotation.Item1, value, Rotation.Item3);
    }

    public double RotationX
    {
        get => Rotation.Item1;
        set => Rotation = (value, Rotation.Item2, Rotation.Item3);
    }

    public bool Freeze { get; set; }

    public ISimulatable Parent { get; set; }

    public ISimulatable TransformationParent => Parent;

    /// <summary>
    /// Stays int.MaxValue until assigned, so unassigned objects compare equal by ID and share a
    /// hash code.
    /// </summary>
    public int ObjectID { get; set; } = int.MaxValue;

    /// <summary>
    /// Depth-first, yielding each parent before its descendants. Recursion only enters children
    /// that are T, so the subtree under a child of another type is skipped entirely.
    /// </summary>
    public IEnumerable<T> GetChildren<T>(bool recursive = true) where T : ISimulatable
    {
        foreach (var child in _children.OfType<T>())
        {
            yield return child;

            if (recursive)
            {
                foreach (var baby in child.GetChildren<T>(recursive))
                {
                    yield return baby;
                }
            }
        }
    }

    public abstract Math.Models.Vector3 GetRandomPoint(float a0, float a1);

    public abstract Math.Models.Vector3 GetRandomSize(float a0, float a1);

    public abstract Math.Models.Vector3 GetClosestPoint(Math.Models.Vector3 tP);

    protected SimulationObject(ISimulatable parent)
    {
        Position = new(this, 0, 0, 0);
        Size = new Double3(0, 0, 0);
        Parent = parent;
        _children = new List<ISimulatable>();
    }

    public virtual void AddChild(ISimulatable child)
    {
        if (child == null)
        {
            throw new ArgumentNullException(nameof(child));
        }

        if (child is ISimulationGeometry childGeometry)
        {
            var nestedTransformation = this.GetNestedRigidTransformation();

            // Since the geometry is being transformed into local coordinates relative to the new parent, it is transformed using the inverted transformation matrix.
            nestedTransformation.Invert();
            childGeometry.ApplyRigidTransformation(nestedTransformation);
        }

        // Parent is set after the geometry transform, which reads this object's own transformation
        // and not the child's.
        child.Parent = this;
        _children.Add(child);
    }

    public void RemoveChild(ISimulatable child)
    {
        // Nothing happens if the child was not in this list.
        if (_children.Remove(child))
        {
            // If child has a parent and is geometry, the geometry is transformed with the current parent's transformation.
            if (child.Parent != null && child is ISimulationGeometry)
            {
                // The forward transformation undoes the inverse applied in AddChild, returning the
                // geometry to world coordinates.
                var rigidTransformation = this.GetNestedRigidTransformation();
                ((ISimulationGeometry)child).ApplyRigidTransformation(rigidTransformation);
            }

            child.Parent = null;
        }
    }

    public void RemoveChildren()
    {
        // Only empties the list; the children keep their Parent reference and their geometry stays
        // in local coordinates.
        _children.Clear();
    }

    public virtual void TranslateTo(Math.Models.Vector3 tP) => Position.SetByWorldValue(tP);
    /// <summary>
    /// Sets only the Z angle, in degrees, from the direction of nX in the XY plane; for example nX
    /// = (0, 1, 0) gives atan2(1, 0) = π/2, i.e. 90.
    /// </summary>
    public virtual void RotateTo(Math.Models.Vector3 nX, Math.Models.Vector3 nZ) => RotationZ = System.Math.Atan2(nX.Y, nX.X) * 180 / System.Math.PI;

    virtual public ObjectType Type { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Position and Size are copied into the existing objects instead of being replaced, so the
    /// Size setter and OnSizeChanged are not triggered here. Parent, children, Freeze and Type are
    /// not copied.
    /// </summary>
    public void CopyFrom(SimulationObject other)
    {
        Position.CopyFrom(other.Position);
        Size.CopyFrom(other.Size);

        RotationX = other.RotationX;
        RotationY = other.RotationY;
        RotationZ = other.RotationZ;

        this.ObjectID = other.ObjectID;

        this.Description = other.Description;
    }

    public bool Equals(SimulationObject other)
    {
        if (other == null) return false;

        // Exact comparisons, without the tolerance used by the Size setter.
        if (!Size.X.Equals(other.Size.X)) return false;
        if (!Size.Y.Equals(other.Size.Y)) return false;
        if (!Size.Z.Equals(other.Size.Z)) return false;

        if (!Position.GetWorldValue().Equals(other.Position.GetWorldValue())) return false;

        if (!other.Rotation.Equals(Rotation)) return false;

        //When all else fails, compare by ObjectID
        return Equals((ISimulatable)other);
    }

    public bool Equals(ISimulatable other)
    {
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;

        //No sufficient attributes to compare objects, other than ID
        return ObjectID == other.ObjectID;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Objects of different runtime types are never equal through this overload, even with the
        // same ObjectID.
        if (obj.GetType() != GetType()) return false;
        return Equals((SimulationObject)obj);
    }

    public override int GetHashCode()
    {
        return ObjectID;
    }
}
