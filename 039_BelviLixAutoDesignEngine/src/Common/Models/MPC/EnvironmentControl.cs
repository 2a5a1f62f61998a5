/*
 * Stores a sequence of control steps, each an array of named float values built from raw float
 * arrays and a control definition that gives each index its name. Steps are read by index. IsEqual
 * compares the step counts and then the values pairwise. CopyFrom rebuilds the step list from
 * another control, and Clone runs CopyFrom on a fresh empty instance. The private constructor
 * creates the list, which the public constructor then fills.
 */
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.Common.Models.MPC
{
  public class EnvironmentControl : IEnvironmentControl, ICloneable, ICopy<IEnvironmentControl>
  {
    IControlDefinition _controlDefinition = null;
    List<IEnvironmentControlValue[]> _controlValues { get; set; }

    public EnvironmentControl(IControlDefinition cd, List<float[]> controlValues) : this()
    {
      if (cd == null)
      {
        throw new ArgumentNullException(nameof(cd));
      }
      if (controlValues == null)
      {
        throw new ArgumentNullException(nameof(controlValues));
      }
      _controlDefinition = cd;
      // Each incoming array is copied before wrapping, so later edits to the caller's float arrays
      // do not reach the stored values.
      controlValues.ForEach(fa =>
      {
        var ctrlValueArr = new float[fa.Length];
        fa.CopyTo(ctrlValueArr, 0);
        // The counter restarts for every step, and ToArray runs the Select at once, so value k of
        // each step gets the name GetControlValueName(k); for example, step [0.5, 1.2] gets the
        // names for indexes 0 and 1.
        int i = 0;
        _controlValues.Add(
          ctrlValueArr.Select(f =>
            (IEnvironmentControlValue)new EnvironmentControlValue(f, cd.GetControlValueName(i++))).ToArray()
        );
      });
    }
    /// <summary>
    /// Used only for property use
    /// </summary>
    private EnvironmentControl()
    {
      _controlValues = new List<IEnvironmentControlValue[]>();
    }

    public static int MaxControlStepsUltimatum => 3;
    /// <summary>
    /// Each access builds a new instance, so two callers never share one empty control.
    /// </summary>
    public static EnvironmentControl Empty => new EnvironmentControl();

    public int Steps => _controlValues.Count;

    public IControlDefinition Definition => _controlDefinition;

    public IEnvironmentControlValue[] GetControlStepValues(int step)
    {
      // Only a step at or past Count is caught here; a negative step reaches the list indexer,
      // which throws ArgumentOutOfRangeException.
      if (_controlValues.Count <= step)
      {
        throw new ArgumentException($"No such step ({step}) exists", nameof(step));
      }
      return _controlValues[step];
    }

    public List<IEnvironmentControlValue[]> GetControlValues()
    {
      // The list is new, but its step arrays are the same ones this control stores.
      return _controlValues.ToList();
    }

    /// <summary>
    /// True when there are no steps, or when every step array has length zero.
    /// </summary>
    public bool IsEmpty => _controlValues == null || !_controlValues.Any(arr => arr.Length > 0);

    public bool IsEqual(IEnvironmentControl other)
    {
      if (other == null)
      {
        return false;
      }
      if (Steps != other.Steps)
      {
        return false;
      }
      for (int i = 0; i < other.Steps; i++)
      {
        var otherEnvStep = other.GetControlStepValues(i);
        var thisEnvStep = GetControlStepValues(i);
        // Values are matched by position with the value's own IsEqual, so both the number and the
        // name must agree.
        for (int j = 0; j < otherEnvStep.Length; j++)
        {
          if (!otherEnvStep[j].IsEqual(thisEnvStep[j]))
          {
            return false;
          }
        }
      }
      return true;
    }

    public void CopyFrom(IEnvironmentControl other)
    {
      if (other == null)
      {
        return;
      }
      // Fresh arrays are built so that later changes to the other control's arrays do not show up
      // here; the definition is taken by reference.
      var controlVals = new List<IEnvironmentControlValue[]>();
      for (int i = 0; i < other.Steps; i++)
      {
        var controlStep = other.GetControlStepValues(i);
        var newControlStep = new IEnvironmentControlValue[controlStep.Length];
        for (int j = 0; j < controlStep.Length; j++)
        {
          newControlStep[j] = controlStep[j]; //create struct value copy
        }
        controlVals.Add(newControlStep);
      }

      _controlValues = controlVals;
      _controlDefinition = other.Definition;
    }

    public object Clone()
    {
      var copy = EnvironmentControl.Empty;
      copy.CopyFrom(this);
      return copy;
    }
  }
}
