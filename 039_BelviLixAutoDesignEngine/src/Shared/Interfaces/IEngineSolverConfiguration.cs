namespace BelviLix.AutoDesign.Engine.Shared.Interfaces
{
  /// <summary>
  /// A configuration that an engine generation's solver runs with.
  /// </summary>
  public interface IEngineSolverConfiguration
  {
  }
}
