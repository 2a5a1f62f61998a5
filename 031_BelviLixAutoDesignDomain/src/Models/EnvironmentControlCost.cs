/*
 * Keeps an ordered list of per-step state costs for one control run, with a sum over all steps and
 * lookups by index or for the last step. Clone creates an empty instance and fills it through
 * CopyFrom.
 */
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Shared.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.Models
{
    internal class EnvironmentControlCost : IEnvironmentControlCost, ICloneable, ICopy<EnvironmentControlCost>
    {
        private readonly List<IEnvironmentStateCost> _stateCosts = new List<IEnvironmentStateCost>();

        public void PushStateCost(int step, IEnvironmentStateCost stateCost)
        {
            // The step may equal Count, which appends, or be lower, in which case Insert shifts
            // later entries up instead of replacing one. For example, with 2 entries, step 2
            // appends and step 3 throws.
            if (_stateCosts.Count < step)
            {
                throw new ArgumentException("Step must be added in consecutive order", nameof(step));
            }

            _stateCosts.Insert(step, stateCost);
        }

        public int Steps => _stateCosts.Count;

        public float TotalCost => _stateCosts.Sum(sc => sc.Cost);

        /// <summary>
        /// Returns 0 for an empty list, where GetLastStateCost throws instead.
        /// </summary>
        public float LastStateCost => _stateCosts.Any() ? _stateCosts.Last().Cost : 0;

        public IEnvironmentStateCost GetStateCost(int step)
        {
            if(_stateCosts.Count <= step)
            {
                throw new ArgumentException($"Given step ({step}) doesn't exist", nameof(step));
            }

            return _stateCosts[step];
        }

        public IEnvironmentStateCost GetLastStateCost()
        {
            if (_stateCosts.Any() == false)
            {
                throw new InvalidOperationException("No state exist");
            }

            return _stateCosts.Last();
        }

        public void CopyFrom(EnvironmentControlCost other)
        {
            // Appends to any existing entries and shares the same state cost objects rather than
            // copying them.
            _stateCosts.AddRange(other._stateCosts);
        }

        public object Clone()
        {
            var result = new EnvironmentControlCost();

            result.CopyFrom(this);

            return result;
        }
    }
}
