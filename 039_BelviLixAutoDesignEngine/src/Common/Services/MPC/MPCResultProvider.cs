/*
 * Narrows a result list in two optional stages: first a filter, then, when a comparer and an
 * environment id are given, a pass through a private MPCResultKeep that keeps distinct, low-cost
 * results per goal.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.Common.Services.MPC
{
  public class MPCResultProvider
  {
    MPCResultKeep _resultKeep = new MPCResultKeep();
    public List<IMPCSolverResult> LimitResults(List<IMPCSolverResult> results, IMPCResultFilter filter, IResultComparer<IMPCSolverResult> resultComparer, string envId)
    {
      // The input is copied, so the caller's list is never changed.
      var results_filtered = results.ToList();
      if (filter != null)
      {
        results_filtered = MPCResultFilterService.Default.FilterResults(results_filtered, filter).ToList();
      }
      if(results_filtered.Count == 0)
      {
        return new List<IMPCSolverResult>();
      }
      var resultsOut = results_filtered;
      if(resultComparer != null && !string.IsNullOrEmpty(envId))
      {
        _resultKeep.ResultCompararer = resultComparer;
        // Entries stored for this environment are cleared on every call, so results from earlier
        // calls never mix in.
        _resultKeep.ClearResults(envId);
        // Pushing results in rising LastStateCost order lets each queue fill with its cheapest
        // results before the capacity limit turns away the rest.
        foreach (var res in results_filtered.OrderBy(s => s.Cost.LastStateCost).ToList())
        {
          _resultKeep.AttemptPushResult(envId, res);
        }
        resultsOut = _resultKeep.GetResults(envId);
      }
      return resultsOut;
    }
  }
}
