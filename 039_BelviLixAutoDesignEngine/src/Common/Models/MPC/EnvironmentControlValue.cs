/*
 * Holds a float value and its name as a struct, so assigning it copies both fields; the debugger
 * shows it as "name: value".
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System.Diagnostics;

namespace BelviLix.AutoDesign.Engine.Common.Models.MPC
{
  [DebuggerDisplay("{Name}: {Value}")]
  struct EnvironmentControlValue : IEnvironmentControlValue
  {
    public EnvironmentControlValue(float value, string name)
    {
      Value = value;
      Name = name;
    }

    public float Value { get; }
    public string Name { get; }

    /// <summary>
    /// Equal only when both the float and the name match; the name comparison calls Equals on this
    /// value's name.
    /// </summary>
    public bool IsEqual(IEnvironmentControlValue other)
    {
      if (!Value.Equals(other.Value))
      {
        return false;
      }
      if (!Name.Equals(other.Name))
      {
        return false;
      }
      return true;
    }
  }
}
