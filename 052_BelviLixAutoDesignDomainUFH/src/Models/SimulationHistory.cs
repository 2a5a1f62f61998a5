/*
 * Keeps lists of MPC solver results in a dictionary keyed by environment id and method. AddRecord
 * snapshots the environment's current control, cost, samples, goal and final route into a new
 * result, skipping repeated controls and empty routes. The reset and find methods then clear or
 * read those lists, either by exact key or by environment prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;

namespace BelviLix.AutoDesign.Domain.UFH.Models;

public class SimulationHistory
{
    private readonly Dictionary<string, List<IMPCSolverResult>> _historyDict = new();

    public void AddRecord(string EnvId, string method, Environment env)
    {
        var id = ComposeId(EnvId, method);
        // A missing key gets an empty list here, so even a call that returns early leaves an entry
        // behind.
        var records = GetHistoryRecordsById(id);

        var controls = env?.CurrentControl?.Clone() as IEnvironmentControl;
        // A null control, or one equal to a control already stored under this key, ends the call
        // without adding anything.
        if (controls == null || records.Any(a => a.Control.IsEqual(controls)))
            return;

        var controlsNormalized = env?.CurrentControlNormalized?.Clone() as IEnvironmentControl;
        var controlCost = env?.CurrentControlCost;
        if (controlCost == null)
            return;

        var goal = env.GetRoom();

        // OrderNumber is the list size before adding, so records are numbered 0, 1, 2 in insertion
        // order. Goal falls back to an empty string when there is no room.
        var record = new MpcSolverResult
        {
            Method = method,
            OrderNumber = records.Count,
            Control = controls,
            NormalizedControl = controlsNormalized,
            Samples = env.CurrentSamples,
            Cost = controlCost,
            Goal = goal?.TargetRoutingPattern.ToString("G") ?? string.Empty,
            RoutePoints = env.FinalRoute
                .Select(pt => (IVector3<double>)new Vector3(pt.X, pt.Y, pt.Z)).ToList()
        };

        // Records without route points are dropped, so their order number is reused by the next
        // record that is added.
        if (record.RoutePoints.Count > 0) records.Add(record);
    }

    public void ResetHistoryRecordsByEnvId(string envId)
    {
        // Matches by key prefix including the separator, so only this environment's histories
        // are cleared. Keys are copied to a
        // list first because removing while enumerating the dictionary throws.
        foreach (var key in _historyDict.Where(x => x.Key.StartsWith(ComposeId(envId, string.Empty))).Select(x => x.Key).ToList())
            _historyDict.Remove(key);
    }

    public void ResetHistoryRecordsById(string EnvId, string method)
    {
        var id = ComposeId(EnvId, method);
        if (!_historyDict.ContainsKey(id)) return;

        // Empties the list but keeps its key, unlike the environment-wide reset, which removes
        // keys.
        _historyDict[id].Clear();
    }

    private static string ComposeId(string envId, string method)
    {
        // For example, "e1" and "mpc" give "e1_mpc". An empty method gives "e1_", the prefix used
        // for environment-wide lookups.
        return $"{envId}_{method}";
    }

    private List<IMPCSolverResult> GetHistoryRecordsById(string id)
    {
        if (!_historyDict.ContainsKey(id)) _historyDict[id] = new List<IMPCSolverResult>();

        return _historyDict[id];
    }

    public List<IMPCSolverResult> FindHistoryRecordsByEnvironmentId(string envId)
    {
        // Joins the lists of every matching method into one new list. The order across methods
        // follows dictionary enumeration.
        return _historyDict.Where(x => x.Key.StartsWith(ComposeId(envId, string.Empty))).SelectMany(x => x.Value).ToList();
    }
}
