/*
 * Cost of one step, taken as the sum of its components' cost values and recomputed on every read.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.Models
{
    internal class EnvironmentStateCost : IEnvironmentStateCost
    {
        private List<ICostComponent> _stateCosts;

        public EnvironmentStateCost(int step, List<ICostComponent> costList)
        {
            Step = step;
            // ToList copies the list, so later changes to the caller's list don't affect this
            // step.
            _stateCosts = costList.ToList();
        }

        public int Step { get; }

        public float Cost => _stateCosts.Sum(cc => cc.CostValue);

        public List<ICostComponent> CostComponents => _stateCosts;
    }
}
