/*
 * Runs the MPC solver for a configuration and turns the environment's iteration history into
 * routing results. Solve accepts only the MPC search method and a configuration of the MPC type.
 * After solving, the history is cut down by the domain's result filter and comparer. It is then
 * grouped by goal, ranked by last-state cost and converted to results that carry a score relative
 * to the cost range.
 */
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Engine.Common.Models;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Common.Services.MPC;
using BelviLix.AutoDesign.Engine.V1.Models;
using BelviLix.AutoDesign.Engine.V1.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Services
{
    public class SolverService : ISolverService, IEngineDomainExtensionSolver
    {
        private readonly IMPCSolver _mpcSolver;
        private readonly MPCResultProvider _MPCResultProvider = new();

        public SolverService(IEngineDomainExtension domainExtension, IMPCSolver mpcSolver)
        {
            _mpcSolver = mpcSolver;
            EngineDomainExtension = domainExtension;
            // Set by an 'as' cast, so it stays null when the extension does not also implement
            // IDomainExtension.
            DomainExtension = domainExtension as IDomainExtension;
        }

        public IDomainExtension DomainExtension { get; set; }
        public IEngineDomainExtension EngineDomainExtension { get; }

        public List<IRoutingResult> Solve(ISolverConfiguration conf)
        {
            if (DomainExtension.SearchMethod == SearchMethod.MPC)
            {
                // Any configuration that is not an IMPCSolverConfiguration becomes null here and
                // is rejected in SolveMPC with ArgumentException.
                return SolveMPC(conf as IMPCSolverConfiguration);
            }
            throw new ArgumentOutOfRangeException();
        }

        private List<IRoutingResult> SolveMPC(IMPCSolverConfiguration mpcConf)
        {
            if (mpcConf == null)
                throw new ArgumentException("No proper configuration provided for MPC.");

            if (DomainExtension is not IDomainExtensionMPC mpcExtensions)
                throw new InvalidOperationException("No proper domain extension provided for MPC.");

            _mpcSolver.Solve(mpcExtensions, mpcConf);
            // Results are read from the simulator's current environment history after Solve
            // returns, so they reflect whatever the solver ran last.
            return FetcResultsFromMPCHistory(mpcExtensions, mpcConf);
        }

        private List<IRoutingResult> FetcResultsFromMPCHistory(IDomainExtensionMPC mpcExtensions, IMPCSolverConfiguration mpcConf)
        {
            var activeEnvId = mpcExtensions.Simulation.GetActiveEnvironmentId();
            var envIterationsHistory = mpcExtensions.Simulation.Simulator.GetCurrentEnvironmentHistory();
            var limitedHistory = _MPCResultProvider.LimitResults(envIterationsHistory, mpcExtensions.ResultFilter, mpcExtensions.ResultComparer, activeEnvId);

            if (!limitedHistory.Any())
            {
                return new List<IRoutingResult>();
            }

            // Min and max are taken over the filtered history, so scores compare results only
            // within this set.
            var minCost = limitedHistory.Min(res => (float)res.Cost.LastStateCost);
            var maxCost = limitedHistory.Max(res => (float)res.Cost.LastStateCost);
            var costRange = maxCost - minCost;

            // Goal groups are ordered by their cheapest result. Inside a group, results are sorted
            // by cost, and only the cheapest result is kept among costs with the same integer part
            // (10.2 and 10.7 keep 10.2). At most MaxResultsPerGoal are taken, or 1 if it is null.
            return limitedHistory.GroupBy(res => res.Goal)
                            .OrderBy(grp => grp.Min(res => (float)res.Cost.LastStateCost))
                            .SelectMany(grp => grp.OrderBy(res => (float)res.Cost.LastStateCost)
                                            .DistinctBy(res => (int)res.Cost.LastStateCost)
                                            .Take(mpcConf?.MaxResultsPerGoal ?? 1))
                            .ToList()
                            .Select(res => new RoutingResult
                            {
                                Path = res.RoutePoints.ToList(),
                                Meta = new RoutingResultMPCMeta
                                {
                                    Goal = res.Goal,
                                    RelativeScore = costRange > 0 ? 1.0f - (float)((res.Cost.LastStateCost - minCost) / costRange) : 0,
                                    SeenConfidence = (float)_mpcSolver.LastSeenConfidence,
                                    CostData = res.Cost.GetLastStateCost(),
                                    ControlValues = res.Control.GetControlValues()
                                        .Select(ca => ca.Select(cv => cv.Value).ToArray()).ToList()
                                }
                            }).Cast<IRoutingResult>().ToList();
        }
    }
}
