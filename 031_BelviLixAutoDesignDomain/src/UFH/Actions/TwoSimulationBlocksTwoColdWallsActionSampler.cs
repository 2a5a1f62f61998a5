using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using System;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class TwoSimulationBlocksTwoColdWallsActionSampler : ActionSamplerBase<ActionSettingSampleTwoSimulationBlockTwoColdWalls>
    {
        /// <summary>
        /// Rotation1 samples an index into this table, so its integer limit is the table's length
        /// (4) and index 2 yields 180 degrees.
        /// </summary>
        private float[] myTargetAngles = new float[] { 0f, 90f, 180f, 270f };

        #region Properties

        public override ActionType ActionType => ActionType.SampleTwoSimulationBlockTwoColdWalls;

        #endregion

        public TwoSimulationBlocksTwoColdWallsActionSampler(TwoSimulationBlockTwoColdWallsTranslator translator) : base(translator)
        {
        }

        #region Protected overrides

        /// <summary>
        /// Only the rotation action is indexed; any other action throws, so callers must check the
        /// action kind first.
        /// </summary>
        public override float GetIndexedSampleValue(ActionSettingSampleTwoSimulationBlockTwoColdWalls action, int index) =>
            action switch
            {
                ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation1 => myTargetAngles[index],
                _ => throw new InvalidOperationException($"Action not for indexed sampling")
            };

        protected override bool IsIntegerSampling(ActionSettingSampleTwoSimulationBlockTwoColdWalls action) =>
            action.IsIntegerSampling() || action == ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation1;
        /// <summary>
        /// ReverseDirectionInColdArea and RotationOtherCoordSystem are sampled as bools; every other
        /// action falls through to false.
        /// </summary>
        protected override bool IsBoolSampling(ActionSettingSampleTwoSimulationBlockTwoColdWalls action) => action.IsBooleanSampling();
        protected override bool IsUnevenBoolSampling(ActionSettingSampleTwoSimulationBlockTwoColdWalls action) => false;
        /// <summary>
        /// These two actions take continuous values; all others, including the rotation, are not
        /// float-sampled.
        /// </summary>
        protected override bool IsFloatSampling(ActionSettingSampleTwoSimulationBlockTwoColdWalls action) => action switch
        {
            ActionSettingSampleTwoSimulationBlockTwoColdWalls.HorizontalMove1
              or ActionSettingSampleTwoSimulationBlockTwoColdWalls.ColdAreaAddedSpace => true,
            _ => false,
        };

        protected override int GetActionID(ActionSettingSampleTwoSimulationBlockTwoColdWalls action) => (int)action;

        /// <summary>
        /// An action returning 0 here has no integer range; ConnectionPointIdx gets 16 choices, the
        /// rotation gets one per target angle.
        /// </summary>
        protected override int GetIntegerLimit(ActionSettingSampleTwoSimulationBlockTwoColdWalls action) => action switch
        {
            ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation1 => myTargetAngles.Length,
            ActionSettingSampleTwoSimulationBlockTwoColdWalls.ConnectionPointIdx => 16,
            _ => 0
        };
        
        #endregion
    }
}
