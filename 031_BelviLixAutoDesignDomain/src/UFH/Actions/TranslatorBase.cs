/*
 * Holds the latest raw control vector and converts entries between the controller's -1 to 1 range
 * and a 0 to 1 range, addressed by enum integer value. SetActions must supply enough values before
 * any translation, or the list indexer throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public abstract class TranslatorBase<TAction> : IActionTranslator<TAction>, IActionReverseTranslator<TAction> where TAction : struct, Enum
    {
        protected List<float> _actions;

        public TranslatorBase(int actionCount)
        {
            // Capacity is only a hint; the list grows as needed.
            _actions = new List<float>(actionCount + 10);
        }

        public abstract float ReverseTranslateAction(TAction identifier);

        public float[] ReverseTranslateAllSamples()
        {
            var order = Enum.GetValues<TAction>().ToList();

            return order.Select(action => ReverseTranslateAction(action)).ToArray();
        }

        public void SetActions(float[] actions)
        {
            if (actions == null)
            {
                throw new ArgumentNullException(nameof(actions));
            }

            _actions.Clear();
            _actions.AddRange(actions);
        }

        public abstract float TranslateAction(TAction identifier);

        public float[] TranslateAllActions()
        {
            // Enum.GetValues orders members by value, so the array follows enum order.
            var order = Enum.GetValues<TAction>().ToList();

            return order.Select(action => TranslateAction(action)).ToArray();
        }

        protected float TranslateActionAtIndex(int index)
        {
            // -1 maps to 0, 0 to 0.5 and 1 to 1; input is not clamped.
            return (_actions[index] + 1) * 0.5f;
        }

        protected float ReverseTranslateActionAtIndex(int index)
        {
            var ret = _actions[index];
            // Clamping first means 1.7 returns 1 and 0.25 returns -0.5.
            if (ret < 0) ret = 0;
            if (ret > 1) ret = 1;

            return ret * 2f - 1;

        }
    }
}
