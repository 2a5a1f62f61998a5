/*
 * Declares the store of a simulator's environments: one current environment, lookup by id or by
 * object id, extra ids per environment, a result history for the current environment, and changed
 * and drawn flags.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Holds the environments of a simulator, the current one and its result history.
    /// </summary>
    public interface IEnvironmentMediator
    {
        IEnvironment CurrentEnvironment { get; }
        /// <summary>
        /// The V1 SimulatorExtensions expose this flag as ISimulator.RecordHistory.
        /// </summary>
        bool RecordHistory { get; set; }
        IEnvironment GetEnvironmentById(string envId);
        List<IMPCSolverResult> GetCurrentEnvironmentHistory();
        void AddAdditionalEnvironmentIds(string envId, string id);
        void ActivateEnvironmentByObjectId(int objectID);
        void ApplyHistoryAttachment(object attachment);
        void AddHistoryForCurrent(string method);
        bool AttachCurrentResultToHistory(int historyOredrNmb);
        List<IEnvironment> GetListOfEnvironments();
        bool IsEnvironmentDrawn();
        bool IsEnvironmentChanged();
        void ResetCurrentEnvironmentHistory();
        void ResetEnvironment();
        void ResetEnvironmentChanged();
        void SetEnvironmentIsDrawn(bool state);
    }
}
