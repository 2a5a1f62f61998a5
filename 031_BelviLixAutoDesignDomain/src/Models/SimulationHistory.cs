/*
 * Keeps solver results in lists keyed by "envId_method". AddRecord snapshots an environment's
 * current control, normalized control, samples, cost, goal and final route as one record. It skips
 * environments with no control or no cost, and controls equal to one already recorded for that
 * key. The reset methods either clear one key's list or remove every key of an environment.
 * FindHistoryRecordsByEnvironmentId merges records across methods by key prefix.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.UFH;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;

namespace BelviLix.AutoDesign.Domain.Models
{
    public class SimulationHistory
    {
        /// <summary>
        /// Lists are created lazily by GetHistoryRecordsById; ComposeId builds every key.
        /// </summary>
        private readonly Dictionary<string, List<IMPCSolverResult>> _historyDict = new Dictionary<string, List<IMPCSolverResult>>();
        public void AddRecord(string EnvId, string method, Environment env)
        {
            var id = ComposeId(EnvId, method);
            // Creates and stores an empty list for a new id even when the method later returns
            // without adding a record.
            var recordsById = GetHistoryRecordsById(id);
            var controls = env?.CurrentControl?.Clone() as IEnvironmentControl;
            // A null env, a missing control, or a clone that is not an IEnvironmentControl all
            // leave controls null and end the call.
            if (controls == null || recordsById.Any(a => a.Control.IsEqual(controls)))
                return;
            var normalizedControls = env?.CurrentControlNormalized?.Clone() as IEnvironmentControl;
            // env cannot be null here, because a non-null controls implies a non-null env.
            var cost = env.CurrentControlCost;
            if (cost == null)
                return;
            var room = env.GetRoom();

            // OrderNumber is the list size before the add, so records of one key are numbered 0,
            // 1, 2 in insertion order; Goal is empty when there is no room.
            var record = new MpcSolverResult()
            {
                Method = method,
                OrderNumber = recordsById.Count,
                Control = controls,
                NormalizedControl = normalizedControls,
                Samples = env.CurrentSamples,
                Cost = cost,
                Goal = room?.TargetRoutingPattern.ToString("G") ?? string.Empty,
                RoutePoints = env.FinalRoute.Select(pt => new Vector3(pt.X, pt.Y, pt.Z)).Cast<IVector3<double>>().ToList()
            };

            recordsById.Add(record);
        }

        public void ResetHistoryRecordsByEnvId(string envId)
        {
            // Matching is by key prefix "envId_", so envId "Room1" does not remove keys of "Room10";
            // the keys are copied to a list first because the dictionary cannot be changed while it
            // is enumerated.
            foreach (var key in _historyDict.Where(x => x.Key.StartsWith(ComposeId(envId, string.Empty)))
                         .Select(x => x.Key).ToList())
                _historyDict.Remove(key);
        }

        public void ResetHistoryRecordsById(string EnvId, string method)
        {
            var id = ComposeId(EnvId, method);

            // An unknown id returns without creating a list; a known id keeps its key with an
            // emptied list.
            if (!_historyDict.ContainsKey(id))
                return;
            var records = _historyDict[id];
            records.Clear();
        }
        private static string ComposeId(string envId, string method)
        {
            // For example, ("Room1", "Astar") gives "Room1_Astar"; an empty method gives "Room1_",
            // the prefix used for resetting by environment.
            return $"{envId}_{method}";
        }
        private List<IMPCSolverResult> GetHistoryRecordsById(string id)
        {
            if (!_historyDict.ContainsKey(id))
                _historyDict[id] = new List<IMPCSolverResult>();

            return _historyDict[id];
        }
        public List<IMPCSolverResult> FindHistoryRecordsByEnvironmentId(string envId)
        {
            // Plain prefix match on envId, so records of other environments whose id starts
            // with envId are included.
            return _historyDict.Where(x => x.Key.StartsWith(envId)).SelectMany(x => x.Value).ToList();
        }
    }
}
