/*
 * Treats two solver results as equal when every listed cost component of their final states
 * differs by less than that component's tolerance. Each component's cost is divided by its weight
 * before the two results are compared. KeepCapacity is fixed at construction and exposed to
 * callers of the comparer.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    internal class MPCResultComparare : IResultComparer<IMPCSolverResult>
    {
        /// <summary>
        /// Per-component tolerances on the normalised cost. Gap is the loosest at 0.1, and
        /// components missing from this table never make results unequal.
        /// </summary>
        private readonly Dictionary<UnderFloorHeatingCosts, float> _diffCriterias = new Dictionary<UnderFloorHeatingCosts, float>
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
            { UnderFloorHeatingCosts.Gradient, 0.01f },
            { UnderFloorHeatingCosts.BadAngle, 0.01f },
            { UnderFloorHeatingCosts.Collision, 0.01f },
            { UnderFloorHeatingCosts.ConnectionPointWall, 0.01f }
        };

        public MPCResultComparare(int keepCapacity)
        {
            KeepCapacity = keepCapacity;
        }

        public int KeepCapacity { get; }

        /// <summary>
        /// Equality is decided component by component, never on a total.
        /// </summary>
        public bool Equals(IMPCSolverResult result1, IMPCSolverResult result2)
        {
            var cc1 = result1.Cost.GetLastStateCost().CostComponents;
            var cc2 = result2.Cost.GetLastStateCost().CostComponents;

            // Names from both results are merged so that a component present in only one result is
            // still compared, with the missing side counted as 0. A name found in both appears
            // twice, which repeats the same check without changing the outcome.
            var s1Names = cc1.Select(c => c.Name).ToList();
            s1Names.AddRange(cc2.Select(c => c.Name).Distinct().ToList());

            bool equal = true;
            var diff = 0f;
            foreach (var componentName in s1Names)
            {
                var result1Component = cc1.Where(c => c.Name.Equals(componentName)).FirstOrDefault();
                float result1Value = 0;
                if (result1Component != null)
                {
                    // The value is CostValue divided by KValue, or 0 when the weight is at or
                    // below 0.0001.
                    result1Value = result1Component.KValue > 0.0001f ? result1Component.CostValue / result1Component.KValue : 0;
                }

                var result2Component = cc2.Where(c => c.Name.Equals(componentName)).FirstOrDefault();
                float result2Value = 0;
                if (result2Component != null)
                {
                    result2Value = result2Component.KValue > 0.0001f ? result2Component.CostValue / result2Component.KValue : 0;
                }

                // If the name does not parse, component holds the enum's default value, so the
                // tolerance lookup uses that value.
                Enum.TryParse(componentName, out UnderFloorHeatingCosts component);

                if (_diffCriterias.ContainsKey(component))
                {
                    var diffE = System.Math.Abs(result1Value - result2Value);
                    diff += diffE;

                    // The comparison uses >=, so a difference exactly at the tolerance counts as
                    // unequal. For example, Collision values of 0.02 and 0.005 differ by 0.015 and
                    // break equality, while Gap values of 0.35 and 0.3 differ by 0.05 and do not.
                    if (diffE >= _diffCriterias[component])
                    {
                        equal = false;
                    }
                }
            }

            return equal;
        }
    }
}
