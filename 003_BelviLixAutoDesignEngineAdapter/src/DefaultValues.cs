/*
 * Fixed defaults: simulation recording and ML flags on, engine major version 1, a settable
 * control-values flag, and a per-goal result limit of 2.
 */
namespace BelviLix.AutoDesign.Engine.Adapter
{
    public static class DefaultValues
    {
        public static bool RecordSimulation { get { return true; } }
        public static bool MLEnabled { get { return true; } }
        public static int EngineMajor { get { return 1; } }

        public static bool FlagSaveControlValues = true;

        public static class MPC
        {
            public static int MaxResultsPerGoal { get { return 2; } }
        }
    }
}
