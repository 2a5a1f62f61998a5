/*
 * Holds an integer ID, a name and an untyped sample value, all set once by the constructor and
 * exposed as read-only properties.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.Common.Models.MPC
{
  public class EnvironmentControlSample : IEnvironmentControlSample
  {
    public EnvironmentControlSample(int Id, object sampleValue, string name)
    {
      SampleValue = sampleValue;
      Name = name;
      ID = Id;
    }

    public int ID { get; }
    public object SampleValue { get; }
    public string Name { get; }
  }
}
