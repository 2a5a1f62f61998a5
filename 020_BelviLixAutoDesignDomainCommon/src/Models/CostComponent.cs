/*
 * Holds a fixed cost term with a name, a K value and a cost value; EnvironmentStateCost adds up
 * the cost values of its components.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public class CostComponent : ICostComponent
    {
        public CostComponent(string name, float kValue, float costValue)
        {
            Name = name;
            KValue = kValue;
            CostValue = costValue;
        }

        public string Name { get; }

        public float CostValue { get; }

        public float KValue { get; }
    }
}
