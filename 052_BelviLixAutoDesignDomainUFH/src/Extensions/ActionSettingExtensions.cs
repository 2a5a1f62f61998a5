using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions
{
    /// <summary>
    /// Common extension class for the setting actions.
    /// </summary>
    internal static class ActionSettingExtensions
    {

        #region SpiralSimulation

        /// <summary>
        /// Check if integer values will be sampled
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool IsIntegerSampling(this ActionSettingSampleSimulationBlockSpiral action)
        {
            // No spiral setting is currently sampled as an integer, so every value returns false.
            switch (action)
            {
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if boolean values will be sampled
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool IsBooleanSampling(this ActionSettingSampleSimulationBlockSpiral action)
        {
            // No spiral setting is currently sampled as a yes/no value. A new case here would need
            // to return true.
            switch (action)
            {
                default:
                    return false;
            }
        }

        #endregion

        #region OnesSurrondingColdAreaSimulatior

        /// <summary>
        /// Check if integer values will be sampled
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool IsIntegerSampling(this ActionSettingSampleOneSimulationBlock action)
        {
            switch (action)
            {
                // Only Depth takes whole-number samples. Every other setting of this block is
                // treated as non-integer.
                case ActionSettingSampleOneSimulationBlock.Depth:
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region TwoSimulationOneColdWall

        /// <summary>
        /// Check if integer values will be sampled
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool IsIntegerSampling(this ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            switch (action)
            {
                // The connection point index and the pipe spacing are both sampled as whole
                // numbers. Any enum value added later falls to the default and returns false until
                // it is listed here.
                case ActionSettingSampleTwoSimulationBlockOneColdWall.ConnectionPointIdx:
                case ActionSettingSampleTwoSimulationBlockOneColdWall.PipeSpacing:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if boolean values will be sampled
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool IsBooleanSampling(this ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            switch (action)
            {
                // Only the cold-area direction reversal is sampled as a yes/no value.
                case ActionSettingSampleTwoSimulationBlockOneColdWall.ReverseDirectionInColdArea:
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region SimulationBlockTwoColdWalls

        /// <summary>
        /// Check if integer values will be sampled
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool IsIntegerSampling(this ActionSettingSampleTwoSimulationBlockTwoColdWalls action)
        {
            switch (action)
            {
                case ActionSettingSampleTwoSimulationBlockTwoColdWalls.PipeSpacing:
                case ActionSettingSampleTwoSimulationBlockTwoColdWalls.ConnectionPointIdx:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if boolean values will be sampled
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool IsBooleanSampling(this ActionSettingSampleTwoSimulationBlockTwoColdWalls action)
        {
            switch (action)
            {
                // The rotation of the other coordinate system is sampled as a yes/no value, so it
                // is a choice between two options rather than a measured angle.
                case ActionSettingSampleTwoSimulationBlockTwoColdWalls.RotationOtherCoordSystem:
                case ActionSettingSampleTwoSimulationBlockTwoColdWalls.ReverseDirectionInColdArea:
                    return true;
                default:
                    return false;

            }
        }

        #endregion
    }

}
