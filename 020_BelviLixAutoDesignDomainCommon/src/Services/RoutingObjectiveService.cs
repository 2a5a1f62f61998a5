/*
 * Decides when an iterative routing search should stop: either an overall iteration cap is reached
 * or too many consecutive iterations pass without a large enough cost drop. The counters persist
 * across calls, so Reset must run before an instance is reused for another search.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.Common.Services
{
#pragma warning disable S2245
    public class RoutingObjectiveService : IRoutingObjectiveService
    {
        private readonly int _maxNumIteration;
        private readonly int _maxFixCostIterations;
        private readonly float _threshold;

        private double _bestCost;
        private int _fixCostIterations;
        private int _totalIterations;

        public RoutingObjectiveService(int maxIterations, int maxFixCostIterations, float threshold)
        {
            IsEnabled = true;
            
            _maxNumIteration = maxIterations;
            _maxFixCostIterations = maxFixCostIterations;
            _threshold = threshold;

            Reset();
        }
        
        /// <summary>
        /// Each access builds a new instance whose iteration cap of zero makes ContinueRouting
        /// return false on the first call.
        /// </summary>
        public static RoutingObjectiveService Disabled => new(0, 0, -1){IsEnabled = false};

        public bool IsEnabled { get; private set; }
        
        public bool ContinueRouting(double cCost)
        {
            if (_totalIterations >= _maxNumIteration)
            {
                return false;
            }

            _totalIterations++;
            
            // Example with maxFix 2 and threshold 0.5: costs 10, 9.8, 9.7, 9.6 set the best to 10,
            // then count 1, 2 and 3, so the fourth call returns false.
            if (_bestCost - cCost > _threshold)
            {
                _fixCostIterations = 0;
                _bestCost = cCost;
            }
            else
            {
                _fixCostIterations++;
            }

            if (_fixCostIterations > _maxFixCostIterations)
            {
                return false;
            }

            return true;
        }

        public void Reset()
        {
            _fixCostIterations = 0;
            _totalIterations = 0;
            _bestCost = double.MaxValue;
        }
    }
}
