/*
 * Stores a sequence of steps, each an array of control samples, in the same step layout as
 * EnvironmentControl but with no definition or names. The constructor copies each incoming array,
 * so later edits to the caller's arrays do not reach this list, while the sample objects
 * themselves are shared. Steps are read by index, CopyFrom replaces the step list with fresh
 * arrays taken from another instance, and Clone applies CopyFrom to a new empty instance.
 */
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.Common.Models.MPC
{
  public class EnvironmentSamples : IEnvironmentSamples, ICloneable, ICopy<IEnvironmentSamples>
  {
    private List<IEnvironmentControlSample[]> _controlSamples { get; set; }

    public EnvironmentSamples(List<IEnvironmentControlSample[]> sampleValues) : this()
    {
      if (sampleValues == null)
      {
        throw new ArgumentNullException(nameof(sampleValues));
      }

      sampleValues.ForEach(sampleArr =>
      {

        var copySampleArr = new IEnvironmentControlSample[sampleArr.Length];
        // This is a shallow copy: the array is new, but its elements point to the same sample
        // objects.
        sampleArr.CopyTo(copySampleArr, 0);

        _controlSamples.Add(copySampleArr);
      }); 
    }
    /// <summary>
    /// Used only for property use
    /// </summary>
    private EnvironmentSamples()
    {
      _controlSamples = new List<IEnvironmentControlSample[]>();
    }

    public static EnvironmentSamples Empty => new EnvironmentSamples();

    public int Steps => _controlSamples.Count;

    public IEnvironmentControlSample[] GetSampleStepValues(int step)
    {
      // Only a step at or past Count is rejected here; a negative index throws from the list
      // indexer instead.
      if (_controlSamples.Count <= step)
      {
        throw new ArgumentException($"No such step ({step}) exists", nameof(step));
      }
      return _controlSamples[step];
    }

    public List<IEnvironmentControlSample[]> GetSampleValues()
    {
      // Returns a new list that holds the same step arrays, so adding or removing steps in it
      // leaves this instance unchanged.
      return _controlSamples.ToList();
    }

    public void CopyFrom(IEnvironmentSamples other)
    {
      if (other == null)
      {
        return;
      }
      var controlValues = new List<IEnvironmentControlSample[]>();
      for (int i = 0; i < other.Steps; i++)
      {
        var controlArr = other.GetSampleStepValues(i);
        var newControlArr = new IEnvironmentControlSample[controlArr.Length];
        for (int j = 0; j < controlArr.Length; j++)
        {
          newControlArr[j] = controlArr[j];
        }
        controlValues.Add(newControlArr);
      }

      // The whole list is replaced rather than added to, so any earlier steps are dropped.
      _controlSamples = controlValues;
    }

    public object Clone()
    {
      var copy = EnvironmentSamples.Empty;
      copy.CopyFrom(this);
      return copy;
    }
  }
}
