/*
 * Stores the cost of each step of a controlled run in a list indexed by step, and offers totals
 * and last-step lookups over it. Cloning copies the list into a fresh instance, but the state cost
 * objects themselves are shared.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public class EnvironmentControlCost : IEnvironmentControlCost, ICloneable, ICopy<EnvironmentControlCost>
    {
        private readonly List<IEnvironmentStateCost> _stateCosts = new List<IEnvironmentStateCost>();
        
        public void PushStateCost(int step, IEnvironmentStateCost stateCost)
        {
            // A step may equal the current count, which appends, or be smaller, which inserts and
            // shifts later entries up. With three entries, step 3 appends and step 5 throws.
            if (_stateCosts.Count < step)
            {
                throw new ArgumentException("Step must be added in consecutive order", nameof(step));
            }
            _stateCosts.Insert(step, stateCost);
        }

        public int Steps => _stateCosts.Count;

        public float TotalCost => _stateCosts.Sum(sc => sc.Cost);

        /// <summary>
        /// Returns 0 when empty, whereas GetLastStateCost throws in that case.
        /// </summary>
        public float LastStateCost => _stateCosts.Any() ? _stateCosts.Last().Cost : 0;

        public IEnvironmentStateCost GetStateCost(int step)
        {
            if (_stateCosts.Count <= step)
            {
                throw new ArgumentException($"Given step ({step}) doesn't exist", nameof(step));
            }

            return _stateCosts[step];
        }

        public IEnvironmentStateCost GetLastStateCost()
        {
            if (!_stateCosts.Any())
            {
                throw new InvalidOperationException("No state exist");
            }

            return _stateCosts.Last();
        }

        public void CopyFrom(EnvironmentControlCost other)
        {
            // Appends after any entries already present instead of replacing them.
            _stateCosts.AddRange(other._stateCosts);
        }
        
        public object Clone()
        {
            EnvironmentControlCost response = new EnvironmentControlCost();
            response.CopyFrom(this);
            return response;
        }
    }
}
