/*
 * Groups one step's cost components and reports the sum of their cost values.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public class EnvironmentStateCost : IEnvironmentStateCost
    {
        private List<ICostComponent> _stateCosts;
        
        public EnvironmentStateCost(int step, List<ICostComponent> costList)
        {
            Step = step;
            // Copying shields the state from later changes to the caller's list; CostComponents
            // returns this copy, so edits made through it do change Cost.
            _stateCosts = costList.ToList();
        }

        public int Step { get; }

        public float Cost => _stateCosts.Sum(cc => cc.CostValue);

        public List<ICostComponent> CostComponents => _stateCosts;
    }
}
