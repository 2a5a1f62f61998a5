/*
 * Keeps solver results in queues keyed by an environment id joined to the result's goal, each
 * queue limited to the comparer's KeepCapacity. A push appends only when the result differs from
 * the last queued entry and the queue still has room. GetResults merges every queue whose key
 * contains the id and keeps one result for each goal and whole-number cost. The comparer must be
 * set before any push.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.Common.Services.MPC
{
  public class MPCResultKeep : IResultKeep<IMPCSolverResult>
  {
    private Dictionary<string, Queue<IMPCSolverResult>> _resultQueues = new Dictionary<string, Queue<IMPCSolverResult>>();

    public IResultComparer<IMPCSolverResult> ResultCompararer { get; set; }

    public bool AttemptPushResult(string id, IMPCSolverResult result)
    {
      if(ResultCompararer == null)
      {
        throw new InvalidOperationException("ResultComparer is not set");
      }

      // The key joins id and goal with an underscore; for example, environment "A" with goal "G1"
      // uses queue "A_G1".
      var queue = GetOrCreateQueue($"{id}_{result.Goal}", ResultCompararer.KeepCapacity);
      bool isResultNewerOrEqual = true;
      if (queue.Count > 0)
      {
        var lastResult = queue.Last();
        // Only the most recent entry is compared, so a duplicate of an older entry can still be
        // added.
        isResultNewerOrEqual = !ResultCompararer.Equals(result, lastResult);
      }
      // Once a queue is full, later results are rejected, because nothing is ever dequeued.
      if (isResultNewerOrEqual && queue.Count < ResultCompararer.KeepCapacity)
      {
        queue.Enqueue(result);
        return true;
      }
      return false;
    }
    public List<IMPCSolverResult> GetResults(string envId)
    {
      // Keys are matched by substring, so id "A" also picks up "AB_G1". Goal groups are ordered by
      // their lowest cost; inside a goal, costs 3.2, 3.7 and 5.1 truncate to 3, 3 and 5, and the
      // result keeps 3.2 and 5.1.
      return _resultQueues
        .Where(elem => elem.Key.Contains(envId))
        .SelectMany(q => q.Value.ToList()) // add all elements in queue to same collection
        .GroupBy(res => res.Goal) //group by goal
        .OrderBy(grp => grp.Min(res => res.Cost.LastStateCost)) // order groups
        .SelectMany(grp => grp.OrderBy(res => res.Cost.LastStateCost).GroupBy(res => (int)res.Cost.LastStateCost) //group by int value of cost
                                                                     .Select((group) => group.First())) //collect best available from group
        .ToList();
    }

    /// <summary>
    /// Uses the same substring match as GetResults, so every queue whose key contains envId is
    /// removed.
    /// </summary>
    public void ClearResults(string envId)
    {
      //remove all queues that contain envId
      _resultQueues
        .Where(elem => elem.Key.Contains(envId))
        .Select(q => q.Key)
        .ToList()
        .ForEach(id => {
          _resultQueues.Remove(id);
        });
    }

    private Queue<IMPCSolverResult> GetOrCreateQueue(string id, int capacity)
    {
      if(!_resultQueues.TryGetValue(id, out var queue))
      {
        // The capacity only sizes the queue at creation; the limit is enforced in
        // AttemptPushResult.
        queue = new Queue<IMPCSolverResult>(capacity);
        _resultQueues.Add(id, queue);
      }
      return queue;
    }
  }
}
