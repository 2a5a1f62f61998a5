using BelviLix.AutoDesign.Engine.Shared.Interfaces;

namespace BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories
{
    /// <summary>
    /// Builds the solver service of an engine around a loaded domain extension.
    /// </summary>
    public interface ISolverServiceFactory<out T>
    {
        T Create(IEngineDomainExtension extension);
    }
}
