/*
 * Base for objects placed in a simulation, holding a position, a size that reports changes, a
 * rotation and a tree of child objects. AddChild applies the inverse of this object's nested rigid
 * transformation to a geometry child, and RemoveChild applies the transformation itself.
 * GetChildren walks the tree lazily. Equality and hashing rest only on ObjectID.
 */
using System.Collections;
using BelviLix.AutoDesign.Domain.UFH;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Math;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions;
using IDoubleVector = BelviLix.AutoDesign.Math.Interfaces.Models.IDoubleVector;

namespace BelviLix.AutoDesign.Domain.Models;

public abstract class SimulationObject : ISimulatable, ITransformationParent, ICopy<SimulationObject>, IEquatable<SimulationObject>, IEquatable<ISimulatable>
{
    protected List<ISimulatable> _children;

    protected SimulationObject(ISimulatable parent)
    {
        Position = new SimulationPosition(this);
        Size = new Double3();
        // Storing the parent does not add this object to the parent's child list.
        Parent = parent;
        _children = new List<ISimulatable>();
    }

    ITransformable<Math.Interfaces.Models.IVector3<double>> ISimulatable.Position => Position;
    public int ObjectID { get; set; } = int.MaxValue;

    public SimulationPosition Position { get; }
    /// <summary>
    /// Assigning through the interface casts to Double3, so any other IDouble3 implementation
    /// throws InvalidCastException.
    /// </summary>
    Math.Interfaces.Models.IDouble3 ISimulatable.Size { get => Size; set => Size = (Double3)value; }

    private Double3 _size;
    public Double3 Size
    {
        get => _size;
        set
        {
            // Each axis is compared within 1e-06, and a missing previous size counts as a change;
            // 2.0 to 2.0000005 is stored silently, while 2.0 to 2.00001 calls OnSizeChanged.
            var sizeChanged = _size == null || !_size.X.IsAlmostEqual(value.X, 1e-06) || !_size.Y.IsAlmostEqual(value.Y, 1e-06) || !_size.Z.IsAlmostEqual(value.Z, 1e-06);

            _size = value;

            if (sizeChanged)
                OnSizeChanged();
        }
    }
    
    protected virtual void OnSizeChanged()
    {
        
    }

    public double Rotation { get; set; }
    public bool Freeze { get; set; }
    public ISimulatable Parent { get; set; }

    public ISimulatable TransformationParent => Parent;

    public IEnumerable<T> GetChildren<T>(bool recursive = true) where T : ISimulatable
    {
        // Yields depth first, each match before its own matches; recursion only passes through
        // children of type T, so a child of another type hides its subtree.
        foreach (var child in _children.OfType<T>())
        {
            yield return child;

            if (recursive)
            {
                foreach (var c in child.GetChildren<T>(recursive))
                {
                    yield return c;
                }
            }
        }
    }
    
    public virtual void AddChild(ISimulatable child)
    {
        if (child == null) throw new ArgumentNullException(nameof(child));

        if (child is ISimulationGeometry childGeometry)
        {
            // The inverse is taken before Parent is set, and RemoveChild applies the uninverted
            // transformation, so an add followed by a remove restores the geometry.
            var parentRigidTransformation = this.GetNestedRigidTransformation();
            parentRigidTransformation.Invert();

            childGeometry.ApplyRigidTransformation(parentRigidTransformation);
        }

        child.Parent = this;
        _children.Add(child);
    }

    public void RemoveChild(ISimulatable child)
    {
        if (_children.Remove(child))
        {
            if (child.Parent != null && child is ISimulationGeometry childGeometry)
            {
                var parentRigidTransformation = this.GetNestedRigidTransformation();

                childGeometry.ApplyRigidTransformation(parentRigidTransformation);
            }

            child.Parent = null;
        }
    }


    public void RemoveChildren()
    {
        // Only the list is emptied; unlike RemoveChild, children keep their Parent and their
        // geometry is not transformed back.
        _children.Clear();
    }

    public virtual ObjectType Type { get; set; }
    public string Description { get; set; }

    #region Geometry functions

    public abstract Vector3 GetRandomPoint(float a0, float a1);

    public abstract Vector3 GetRandomSize(float a0, float a1);

    #endregion
    
    public abstract Vector3 GetClosestPoint(Vector3 tP);

    public abstract bool IsInitialized { get; }

    public void CopyFrom(SimulationObject other)
    {
        Position.CopyFrom(other.Position);
        ((IDoubleVector)Size).CopyFrom(other.Size);
        Rotation = other.Rotation;
        ObjectID = other.ObjectID;
        Description = other.Description;
    }

    public bool Equals(SimulationObject other)
    {
        if (other == null) return false;
        return Equals((ISimulatable)other);
    }
    
    public bool Equals(ISimulatable other)
    {
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;
        // Distinct objects that both still hold the default int.MaxValue compare equal.
        return ObjectID == other.ObjectID;
    }

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Only this overload also requires the same runtime type.
        if (obj.GetType() != GetType()) return false;
        return Equals((SimulationObject)obj);
    }

    public override int GetHashCode()
    {
        return ObjectID;
    }
}
