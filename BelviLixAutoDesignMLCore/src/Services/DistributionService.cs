using System.Linq;

namespace BelviLix.AutoDesign.ML.Core.Services
{
    /// <summary>
    /// Reads classifier outputs: the index of the largest value and the softmax distribution.
    /// </summary>
    public static class DistributionService
    {
        /// <summary>
        /// Index of the first largest value; -1 for an empty array.
        /// </summary>
        public static int GetArgMaxOf(double[] values)
        {
            int argMax = -1;
            for (int i = 0; i < values.Length; i++)
            {
                if (argMax < 0 || values[i] > values[argMax])
                {
                    argMax = i;
                }
            }
            return argMax;
        }

        /// <summary>
        /// exp(v - max) normalised to sum 1; empty for an empty array.
        /// </summary>
        public static double[] GetSoftMaxDistribution(float[] values)
        {
            if (values.Length == 0)
            {
                return new double[0];
            }

            double max = values.Max();
            var exps = values.Select(v => System.Math.Exp(v - max)).ToArray();
            double sum = exps.Sum();
            return exps.Select(e => e / sum).ToArray();
        }
    }
}
