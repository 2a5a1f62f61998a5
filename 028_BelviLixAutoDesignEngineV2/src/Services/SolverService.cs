/*
 * Runs a solve for the configured domain extension and turns the simulator's environment history
 * into routing results. Only the Monte Carlo search method is handled, and it needs both an MPC
 * configuration and an MPC domain extension. The MPC solver runs first, and then the current
 * environment history is read through the extension's simulator. Results are filtered with the
 * extension's filter and comparer, grouped by goal and thinned per goal. Each remaining result is
 * scored against the cost spread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Engine.V2.Models;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Engine.Common.Models;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Common.Services.MPC;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Engine.V2.Extensions;

namespace BelviLix.AutoDesign.Engine.V2.Services
{
    public class SolverService : ISolverService, IEngineDomainExtensionSolver
    {
        private IMPCSolver _mpcSolver;
        private MPCResultProvider _MPCResultProvider = new MPCResultProvider();

        public SolverService(IEngineDomainExtension domainExtension, IMPCSolver mpcSolver)
        {
            _mpcSolver = mpcSolver;

            EngineDomainExtension = domainExtension;
            DomainExtension = domainExtension as IDomainExtension;
        }

        public IDomainExtension DomainExtension { get; }
        public IEngineDomainExtension EngineDomainExtension { get; }

        public List<IRoutingResult> Solve(ISolverConfiguration conf)
        {
            // Any search method other than MonteCarlo throws.
            switch (DomainExtension.SearchMethod)
            {
                case SearchMethod.MonteCarlo:
                    // A configuration that is not an IMPCSolverConfiguration arrives as null and
                    // is rejected in SolveMPC.
                    return SolveMPC(conf as IMPCSolverConfiguration);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private List<IRoutingResult> SolveMPC(IMPCSolverConfiguration mpcConf)
        {
            if (mpcConf == null)
            {
                throw new ArgumentException("No proper configuration provided for MPC.");
            }

            if (DomainExtension is not IDomainExtensionMPC mpcExtensions)
            {
                throw new InvalidOperationException("No proper domain extension provided for MPC.");
            }

            // Results are read from the simulator afterwards, so this call must come first; the
            // LastSeenConfidence read later also comes from this run.
            _mpcSolver.Solve(mpcExtensions, mpcConf);

            return FetcResultsFromMPCHistory(mpcExtensions, mpcConf);
        }

        /// <summary>
        /// Groups are ordered by their cheapest result, so the goal with the lowest cost comes
        /// first. Every result carries the same SeenConfidence from the last solver run, and its
        /// control values are flattened into one array per control action.
        /// </summary>
        private List<IRoutingResult> FetcResultsFromMPCHistory(IDomainExtensionMPC mpcExtensions, IMPCSolverConfiguration mpcConf)
        {                    
            var envId = mpcExtensions.Simulator.GetCurrentEnvironmentId();
            var environmentHistory = mpcExtensions.Simulator.EnvironmentMediator.GetCurrentEnvironmentHistory();
            // Filtering and limiting use the extension's own filter and comparer for the current
            // environment id.
            var filteredResults = _MPCResultProvider.LimitResults(environmentHistory, mpcExtensions.ResultFilter, mpcExtensions.ResultComparer, envId);

            if (!filteredResults.Any())
            {
                // An empty filtered set yields an empty list, which also keeps Min and Max from
                // running on an empty sequence.
                return new List<IRoutingResult>();
            }

            // The spread is taken across all filtered results, not per goal, so scores are
            // comparable between goals.
            var minCost = filteredResults.Min(res => res.Cost.LastStateCost);
            // Within a goal, results are sorted by cost and then deduplicated on the cost
            // truncated to an integer. Of 12.3, 12.9 and 13.1, only 12.3 and 13.1 remain before
            // MaxResultsPerGoal, which defaults to 1, caps the group.
            var maxCost = filteredResults.Max(res => res.Cost.LastStateCost);
            // With costs 10, 15 and 30 the range is 20, so a cost of 15 scores 1 - 5/20 = 0.75,
            // the cheapest scores 1.0 and the dearest 0.0. When all costs are equal the range is 0
            // and every score is 0.0.
            var costRange = maxCost - minCost;

            // group results by goal and order the groups by their minimum cost
            // in each group order by cost and drop results whose cost is close to one already taken
            // select the limited amount for each group
            // flatten groups into single list
            // transform result into IRoutingResult object
            return filteredResults
                .GroupBy(res => res.Goal).OrderBy(grp => grp.Min(res => res.Cost.LastStateCost))
                .SelectMany(grp => grp
                    .OrderBy(res => res.Cost.LastStateCost).DistinctBy(res => (int)(res.Cost.LastStateCost))
                    .Take(mpcConf?.MaxResultsPerGoal ?? 1))
                .ToList()
                .Select(res => new RoutingResult
                {
                    Path = res.RoutePoints.ToList(),
                    Meta = new RoutingResultMPCMeta
                    {
                        Goal = res.Goal,
                        RelativeScore = costRange > 0 ? 1.0f - ((float)(res.Cost.LastStateCost - minCost) / costRange) : 0.0f,
                        SeenConfidence = _mpcSolver.LastSeenConfidence,
                        CostData = res.Cost.GetLastStateCost(),
                        ControlValues =
                        res.Control.GetControlValues()
                            .Select(ca => ca.Select(cv => cv.Value).ToArray())
                            .ToList()
                    }
                })
                .Cast<IRoutingResult>()
                .ToList();
        }
    }
}
