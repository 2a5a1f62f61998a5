/*
 * Rejects a solver result when any recognised cost component in its last state is too large
 * relative to its weight. Two components have default limits, and a constructor argument can add
 * limits or replace them.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH
{
    internal class CostComponentResultFilter : IMPCResultFilter
    {
        private readonly Dictionary<UnderFloorHeatingCosts, float> _thresholds = new()
        {
            { UnderFloorHeatingCosts.ColdAreaFill, 0.3f },
            { UnderFloorHeatingCosts.AreaFillStrict, 0.2f },
        };

        public CostComponentResultFilter(
            Dictionary<UnderFloorHeatingCosts, float> thresholds = null
        )
            : base()
        {
            if (thresholds != null)
            {
                foreach (var kvp in thresholds)
                {
                    // Overrides the limit for a key that is already present and adds any other
                    // key, so the default limits stay unless they are replaced.
                    _thresholds[kvp.Key] = kvp.Value;
                }
            }
        }

        public bool AllowResult(IMPCSolverResult resEntry)
        {
            foreach (var current in resEntry.Cost.GetLastStateCost().CostComponents)
            {
                // A name that fails to parse leaves the enum's zero value in the out variable, and
                // that value is then looked up like any other.
                Enum.TryParse(current.Name, out UnderFloorHeatingCosts underFloorHeatingCosts);
                if (_thresholds.ContainsKey(underFloorHeatingCosts))
                {
                    var totalValue = 0f;
                    // A weight of 0.0001 or less gives a ratio of 0, so that component passes.
                    // Example: cost 0.5 with weight 2 gives 0.25, which fails the AreaFillStrict
                    // limit of 0.2 but passes the ColdAreaFill limit of 0.3.
                    if (current.KValue > 0.0001f)
                    {
                        totalValue = current.CostValue / current.KValue;
                    }

                    if (totalValue > _thresholds[underFloorHeatingCosts])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
