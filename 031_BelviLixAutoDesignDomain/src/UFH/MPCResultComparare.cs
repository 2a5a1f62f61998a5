/*
 * Decides whether two MPC solver results are alike by comparing the cost components of each
 * result's last state. Each component's cost is normalised by its weight. Only names that map to
 * an entry of the threshold table can make the results differ, and the results count as equal when
 * every such component differs by less than its threshold.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH
{
    internal class MPCResultComparare : IResultComparer<IMPCSolverResult>
    {
        public int KeepCapacity { get; }
        /// <summary>
        /// Absolute tolerance per cost on the normalised value; a difference equal to or above the
        /// entry marks the results as different.
        /// </summary>
        private readonly Dictionary<UnderFloorHeatingCosts, float> _diffCriterias = new Dictionary<UnderFloorHeatingCosts, float>()
        {
            { UnderFloorHeatingCosts.PathToColdArea, 0.01f },
            { UnderFloorHeatingCosts.AreaFillStrict, 0.03f },
            { UnderFloorHeatingCosts.ColdAreaFill, 0.02f },
            { UnderFloorHeatingCosts.Direction, 0.01f },
            { UnderFloorHeatingCosts.ColdAreaReduction, 0.01f },
            { UnderFloorHeatingCosts.SmallestEdge, 0.01f },
            { UnderFloorHeatingCosts.CornerConnection, 0.01f },
            { UnderFloorHeatingCosts.Gap, 0.1f },
            { UnderFloorHeatingCosts.DistanceToColdWallCorner, 0.01f },
            { UnderFloorHeatingCosts.FollowShortestPath, 0.01f },
            { UnderFloorHeatingCosts.Gradient, 0.01f }
        };

        public MPCResultComparare(int keepCapacity)
        {
            this.KeepCapacity = keepCapacity;
        }

        public bool Equals(IMPCSolverResult result1, IMPCSolverResult result2)
        {            
            var co1 = result1.Cost.GetLastStateCost().CostComponents;
            var co2 = result2.Cost.GetLastStateCost().CostComponents;

            // Names from both results are gathered so that a component present in only one result
            // is still checked. A name may appear more than once, which only repeats the same
            // test.
            var compNames = co1.Select(c => c.Name).ToList();
            compNames.AddRange(co2.Select(c => c.Name).Distinct().ToList());
            var allEqual = true;
            foreach (var componentName in compNames)
            {
                var c1 = co1.Where(c => c.Name.Equals(componentName)).FirstOrDefault();
                var tmpVal1 = 0f;
                if (c1 != null)
                {
                    // The cost is divided by KValue; a weight at or below 0.0001, or a missing
                    // component, counts as 0. For example, CostValue 0.5 with KValue 10 gives
                    // 0.05.
                    tmpVal1 = c1.KValue > 0.0001f ? c1.CostValue / c1.KValue : 0;
                }

                var c2 = co2.Where(c => c.Name.Equals(componentName)).FirstOrDefault();
                var tmpVal2 = 0f;
                if (c2 != null)
                {
                    tmpVal2 = c2.KValue > 0.0001f ? c2.CostValue / c2.KValue : 0;
                }

                // The return value is not checked; when parsing fails the out value is the enum's
                // default, and that value is what gets looked up in the table.
                Enum.TryParse<UnderFloorHeatingCosts>(componentName, out UnderFloorHeatingCosts constComponentName);
                if (_diffCriterias.ContainsKey(constComponentName))
                {
                    var diffVal = System.Math.Abs(tmpVal1 - tmpVal2);
                    // Example: ColdAreaFill values 0.05 and 0.02 differ by 0.03, which reaches its
                    // 0.02 threshold, so the results are not equal.
                    if (diffVal >= _diffCriterias[constComponentName])
                        allEqual = false;
                }
            }
            // Every component is checked even after a difference is found; the loop does not stop
            // early.
            return allEqual;
        }
    }
}
