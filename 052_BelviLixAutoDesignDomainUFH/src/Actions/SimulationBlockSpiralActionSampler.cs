using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using System;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    /// <summary>
    /// Sampler of the spiral block. The spiral is laid out from the room alone, so its settings
    /// enum holds no sampled value; the sampler only carries the action type and the translator.
    /// </summary>
    public class SimulationBlockSpiralActionSampler : ActionSamplerBase<ActionSettingSampleSimulationBlockSpiral>
    {
        private readonly ActionType _actionType;

        public SimulationBlockSpiralActionSampler(SimulationBlockSpiralTranslator translator, ActionType actionType) : base(translator)
        {
            _actionType = actionType;
        }

        public override ActionType ActionType => _actionType;

        public override float GetIndexedSampleValue(ActionSettingSampleSimulationBlockSpiral action, int index)
        {
            throw new InvalidOperationException("Action not for indexed sampling");
        }

        protected override bool IsIntegerSampling(ActionSettingSampleSimulationBlockSpiral action) => action.IsIntegerSampling();

        protected override bool IsBoolSampling(ActionSettingSampleSimulationBlockSpiral action) => action.IsBooleanSampling();

        protected override bool IsUnevenBoolSampling(ActionSettingSampleSimulationBlockSpiral action) => false;

        protected override bool IsFloatSampling(ActionSettingSampleSimulationBlockSpiral action) => false;

        protected override int GetActionID(ActionSettingSampleSimulationBlockSpiral action) => (int)action;

        protected override int GetIntegerLimit(ActionSettingSampleSimulationBlockSpiral action)
        {
            throw new ArgumentOutOfRangeException("No integer limit for action '" + action.ToString("G") + "'.");
        }
    }
}
