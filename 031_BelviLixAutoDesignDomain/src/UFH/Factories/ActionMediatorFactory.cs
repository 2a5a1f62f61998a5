using System.Collections.Concurrent;
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
  /// <summary>
  /// Prevents new mediators for being created for each trajectory evaluation.
  /// Keeps the mediator instance for each trajectory index and dismisses the
  /// need to regenerate the mediator frequently.
  /// 
  /// NOTE: Mediators are specialized for environment states, and might cause problems
  ///        if the environment changes significantly e.g. room sizes/geometries and/or
  ///        other changes badically changing the route behavior. In the case of the environment
  ///        changes, the mediator cache should be reset before new evaluation is started.
  /// </summary>
  public class ActionMediatorFactory : IActionMediatorFactory
  {
    private ISamplerFactory _samplerFactory;
    private readonly ConcurrentDictionary<int, IActionMediator> mediatorCache = new ConcurrentDictionary<int, IActionMediator>();

    public ActionMediatorFactory(ISamplerFactory sf)
    {
      this._samplerFactory = sf;
    }

    /// <summary>
    /// Creates a new mediator every time it is called
    /// </summary>
    /// <param name="env"></param>
    /// <param name="cd"></param>
    /// <returns></returns>
    public IActionMediator CreateForEnvironment(IEnvironment env, IControlDefinition cd)
    {
      // The casts throw InvalidCastException when callers pass other implementations of the
      // interfaces.
      return new ActionMediator((Environment)env, (BelviLix.AutoDesign.Domain.UFH.Actions.ControlDefinition)cd, this._samplerFactory);
    }

    /// <summary>
    /// The environment and definition are used only on the first call for an index. Later calls
    /// return the cached mediator even if they differ.
    /// </summary>
    public IActionMediator CreateForEnvironment(int trajectoryIdx, IEnvironment env, IControlDefinition cd)
    {
      // Mediators created only once per trajectory
      return this.mediatorCache.GetOrAdd(trajectoryIdx, _ =>
      {
        return new ActionMediator((Environment)env, (BelviLix.AutoDesign.Domain.UFH.Actions.ControlDefinition)cd, this._samplerFactory);
      });
    }

    /// <summary>
    /// Call this when the environment changes, so that stale cached mediators are not reused.
    /// </summary>
    public void Reset()
    {
      // Clean up the mediator cache and reset
      this.mediatorCache.Clear();
    }
  }
}
