namespace BelviLix.AutoDesign.Engine.Shared.Interfaces
{
  /// <summary>
  /// The solver of an engine generation that runs a domain extension.
  /// </summary>
  public interface IEngineDomainExtensionSolver
  {
  }
}
