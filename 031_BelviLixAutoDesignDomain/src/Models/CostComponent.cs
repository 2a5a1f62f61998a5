/*
 * Immutable holder for one named cost term. Its K value and cost value are set once in the
 * constructor and are only read afterwards.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Domain.Models
{
    internal class CostComponent : ICostComponent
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
