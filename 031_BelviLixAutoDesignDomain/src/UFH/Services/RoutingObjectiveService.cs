using System;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Services
{
    /// <summary>
    /// Stops a routing search either when the iteration budget is used up or when the cost has not
    /// improved by more than the threshold for too many consecutive calls.
    /// </summary>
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
        /// A threshold of -1 counts any cost not above the best as an improvement, and with zero
        /// iterations the first call returns false.
        /// </summary>
        public static RoutingObjectiveService Disabled => new RoutingObjectiveService(0, 0, -1) { IsEnabled = false };
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Returns true if algo should continue to run or false if it should stop. 
        /// </summary>
        public bool ContinueRouting(double cCost)
        {
            // did not find any solution
            if (_totalIterations >= _maxNumIteration)
            {
                // Checked before counting, so at most maxIterations calls return true.
                return false;
            }
            _totalIterations++;
            // if there is enough optimzation on the cost do not increse fix Cost iteration
            if (_bestCost - cCost > _threshold)
            {
                // An improvement smaller than the threshold leaves the best cost unchanged, so
                // slow drift accumulates toward a stop.
                _fixCostIterations = 0;
                _bestCost = cCost;
            }
            else
            {
                _fixCostIterations++;
            }

            //reached the solution, end further iterations
            if (_fixCostIterations > _maxFixCostIterations)
            {
                // Strictly greater, so maxFixCostIterations non-improving calls in a row are still
                // allowed.
                return false;
            }
            return true;
        }

        public void Reset()
        {
            _fixCostIterations = 0;
            _totalIterations = 0;
            // The first cost always counts as an improvement unless it is within the threshold of
            // MaxValue.
            _bestCost = Double.MaxValue;
        }
    }
}
