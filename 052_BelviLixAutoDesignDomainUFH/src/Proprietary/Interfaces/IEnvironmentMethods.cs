using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH.Proprietary.Interfaces
{
    /// <summary>
    /// Environment queries offered to a viewer.
    /// </summary>
    public interface IEnvironmentMethods
    {
        List<int> GetUsedIds();
        string GetTargetPattern();
        void SetTargetPattern(string pattern);
    }
}
