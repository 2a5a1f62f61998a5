using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Models.MPC;

namespace BelviLix.AutoDesign.Engine.Common.Models.MPC
{
  /// <summary>
  /// The environments of one optimisation (both engine majors): a master copy of the simulator's environment, and per
  /// trajectory the environment a step starts from and the one it is simulated in. The objects are
  /// kept for the life of the context, because the action mediators are cached per trajectory with
  /// their environment.
  /// </summary>
  public class SimulationContext : ISimulationContext
  {
    private readonly IActionMediatorFactory _actionMediatorFactory;
    private readonly List<IEnvironment> _contextsFrom = new List<IEnvironment>();
    private readonly List<IEnvironment> _contextsTo = new List<IEnvironment>();
    private IControlDefinition _controlDefinition;

    public SimulationContext(IActionMediatorFactory actionMediatorFactory, int size)
    {
      _actionMediatorFactory = actionMediatorFactory;
      Size = size;
    }

    public int Size { get; }

    public IEnvironment MasterContext { get; private set; }

    /// <summary>
    /// Copies the environment into the master and into every trajectory's environments.
    /// </summary>
    public void Init(IEnvironment environment, IControlDefinition controlDefinition, bool flagFillFrozedOnes)
    {
      _controlDefinition = controlDefinition;

      if (MasterContext is null)
      {
        MasterContext = environment.Clone(flagFillFrozedOnes);
      }
      else
      {
        MasterContext.CopyFrom(environment, flagFillFrozedOnes);
      }

      for (int i = 0; i < Size; i++)
      {
        if (i < _contextsFrom.Count)
        {
          _contextsFrom[i].CopyFrom(environment, flagFillFrozedOnes);
          _contextsTo[i].CopyFrom(environment, flagFillFrozedOnes);
        }
        else
        {
          _contextsFrom.Add(environment.Clone(flagFillFrozedOnes));
          _contextsTo.Add(environment.Clone(flagFillFrozedOnes));
        }
      }
    }

    /// <summary>
    /// The environment a trajectory's next step starts from.
    /// </summary>
    public IEnvironment ContextFrom(int trajectoryIdx) => _contextsFrom[trajectoryIdx];

    /// <summary>
    /// The environment a trajectory's current step is simulated in.
    /// </summary>
    public IEnvironment ContextTo(int trajectoryIdx) => _contextsTo[trajectoryIdx];

    /// <summary>
    /// After a step: what every trajectory reached becomes what the next step starts from.
    /// </summary>
    public void CopyContexts(bool flagFillFrozedOnes)
    {
      for (int i = 0; i < _contextsFrom.Count; i++)
      {
        _contextsFrom[i].CopyFrom(_contextsTo[i], flagFillFrozedOnes);
      }
    }

    public float[] GetMasterState()
    {
      return _actionMediatorFactory.CreateForEnvironment(MasterContext, _controlDefinition).GetState();
    }

    /// <summary>
    /// Replays the controls on the master environment, which then holds their route, control and
    /// cost.
    /// </summary>
    public void SetMasterContextControls(IEnvironmentControl controls)
    {
      _actionMediatorFactory.CreateForEnvironment(MasterContext, _controlDefinition).ApplyControl(controls);
    }
  }
}
