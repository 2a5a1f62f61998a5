/*
 * Provides a base for mediators that manage a set of environments of one type, and leaves listing,
 * history and drawing state to derived classes. It adds alias lookup: extra IDs registered against
 * an environment ID let GetEnvironmentById find that environment by any of them.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System.Linq;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.Common.Services
{
    public abstract class EnvironmentMediatorBase<TEnv> : IEnvironmentMediator where TEnv : class, IEnvironment
    {
        #region Public properties

        /// <summary>
        /// The explicit implementation exposes the typed CurrentEnvironment to callers that only
        /// know IEnvironmentMediator.
        /// </summary>
        IEnvironment IEnvironmentMediator.CurrentEnvironment => CurrentEnvironment;
        public TEnv CurrentEnvironment { get; set; }
        public bool RecordHistory { get; set; } = false;

        #endregion
        #region Public methods

        public IEnvironment GetEnvironmentById(string envId)
        {
            var envs = GetListOfEnvironments();
            IEnvironment env = envs.FirstOrDefault(a => string.Equals(envId, a.Id));

            // Aliases are checked only when no environment has the ID itself. Example: after
            // AddAdditionalEnvironmentIds("A", "x"), asking for "x" returns the listed environment
            // whose Id is "A", or null if none is listed. When an alias sits under several IDs,
            // the first entry whose environment is found wins.
            if (env == null)
            {
                foreach (var kvp in additionalIds)
                {
                    kvp.Value.ForEach(id =>
                    {
                        if (string.Equals(id, envId))
                        {
                            env = envs.FirstOrDefault(e => string.Equals(kvp.Key, e.Id));
                        }
                    });
                    if (env != null)
                    {
                        break;
                    }
                }
            }

            return env;
        }

        public abstract List<IMPCSolverResult> GetCurrentEnvironmentHistory();

        public void AddAdditionalEnvironmentIds(string envId, string id)
        {
            // Registering the same alias again appends a duplicate, which does not change lookup
            // results.
            if (additionalIds.TryGetValue(envId, out List<string> current))
            {
                current.Add(id);
            }
            else
            {
                additionalIds.Add(envId, new List<string> { id });
            }
        }
        public abstract void ActivateEnvironmentByObjectId(int objectID);

        public abstract void ApplyHistoryAttachment(object attachment);

        public abstract void AddHistoryForCurrent(string method);

        protected virtual void Clear()
        {
            // Removes every registered alias; an override that skips this base call keeps the old
            // aliases.
            additionalIds.Clear();
        }

        public abstract bool AttachCurrentResultToHistory(int historyOredrNmb);

        public abstract List<IEnvironment> GetListOfEnvironments();

        public abstract bool IsEnvironmentDrawn();

        public abstract bool IsEnvironmentChanged();

        public abstract void ResetCurrentEnvironmentHistory();

        public abstract void ResetEnvironment();

        public abstract void ResetEnvironmentChanged();

        public abstract void SetEnvironmentIsDrawn(bool state);

        #endregion
        #region Private properties

        private Dictionary<string, List<string>> additionalIds = new Dictionary<string, List<string>>();

        #endregion
    }
}
