/*
 * Decides whether a solver result is kept by checking its final-state cost components against
 * per-component limits. Each component's cost is divided by its weight before comparison, and a
 * single component over its limit rejects the whole result.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    internal class CostComponentResultFilter : IMPCResultFilter
    {
        /// <summary>
        /// ColdAreaFill and AreaFillStrict are capped by default; other components are not checked
        /// unless the constructor supplies limits for them.
        /// </summary>
        private readonly Dictionary<UnderFloorHeatingCosts, float> _thresholds = new Dictionary<UnderFloorHeatingCosts, float>
        {
            { UnderFloorHeatingCosts.ColdAreaFill, 0.3f },
            { UnderFloorHeatingCosts.AreaFillStrict, 0.2f }
        };

        public CostComponentResultFilter(Dictionary<UnderFloorHeatingCosts, float> thresholds = null)
        {
            if (thresholds != null)
            {
                foreach (var t in thresholds)
                {
                    // Supplied entries replace a default of the same key or add a new key, and
                    // defaults not mentioned stay in force.
                    _thresholds[t.Key] = t.Value;
                }
            }
        }

        public bool AllowResult(IMPCSolverResult resEntry)
        {
            foreach (var costComponent in resEntry.Cost.GetLastStateCost().CostComponents)
            {
                // If the name does not parse, component holds the enum's default value, and the
                // lookup below uses that value.
                Enum.TryParse(costComponent.Name, out UnderFloorHeatingCosts component);
                if (_thresholds.ContainsKey(component))
                {
                    // Filter based on the threshold value being exceeded
                    float value = 0;
                    // A weight at or below 0.0001 gives a normalised value of 0, so near-zero
                    // weights never reject a result.
                    if (costComponent.KValue > 0.0001f)
                    {
                        value = costComponent.CostValue / costComponent.KValue;
                    }
                    // For example, CostValue 0.5 and KValue 2 give 0.25, which rejects under
                    // AreaFillStrict (0.2) but passes ColdAreaFill (0.3).
                    if (value > _thresholds[component])
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
