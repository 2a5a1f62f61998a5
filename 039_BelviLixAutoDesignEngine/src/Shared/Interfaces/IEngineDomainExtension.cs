namespace BelviLix.AutoDesign.Engine.Shared.Interfaces
{
  /// <summary>
  /// A domain extension that an engine generation loads and runs.
  /// </summary>
  public interface IEngineDomainExtension
  {
  }
}
