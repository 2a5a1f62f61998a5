/*
 * Declares a store of results per environment id with a settable comparer; AttemptPushResult
 * returns a bool.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Keeps the results per environment.
    /// </summary>
    public interface IResultKeep<T>
    {
        IResultComparer<T> ResultCompararer { get; set; }
        bool AttemptPushResult(string id, T result);
        List<T> GetResults(string envId);
        void ClearResults(string envId);
    }
}
