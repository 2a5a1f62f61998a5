using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interact.Interfaces
{
    /// <summary>
    /// Gives the simulation objects of an environment.
    /// </summary>
    public interface ISimulationObjectProvider
    {
        List<ISimulatable> GetAllSimulationObjects();
        T GetSimulationObject<T>(int id, bool skipRoot = false) where T : class, ISimulatable;
    }
}
