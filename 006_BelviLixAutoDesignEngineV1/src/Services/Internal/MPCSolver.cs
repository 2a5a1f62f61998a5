/*
 * Chooses one task per goal group for the active environment and runs an optimization for each
 * chosen task. When a "Seen" classification reaches 0.85, "Method" and "Trust" classifications may
 * pick a task per goal. Otherwise, or for any group left empty, the first task flagged
 * RunIfLowConfidence is used. Each task configures the simulator and fetches an optimizer. The
 * environment may be reset and stored best controls loaded. Then either a routing loop or a single
 * iteration runs, and the resulting controls may be saved.
 */
using MathNet.Numerics;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V1.MPC;
using BelviLix.AutoDesign.Engine.V1.Models.MPC;
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.V1.Interfaces.Internal;

namespace BelviLix.AutoDesign.Engine.V1.Services.Internal
{
    public class MPCSolver : IMPCSolver
    {
        private IMPCOptimizationProvider _mpcOptimizationProvider;

        /// <summary>
        /// Set while OptimizeOneIteration runs; a nested call during that time returns false
        /// without optimizing.
        /// </summary>
        private bool _flagOptimizingCurrentIteration;

        public MPCSolver(IMPCOptimizationProvider mpcOptimizationProvider)
        {
            _mpcOptimizationProvider = mpcOptimizationProvider;
        }

        /// <summary>
        /// The "Seen" probability when class 1 is predicted, even below the threshold; otherwise 0.
        /// </summary>
        public float LastSeenConfidence { get; private set; }

        public void Solve(IDomainExtensionMPC mpcExtensions, IMPCSolverConfiguration mpcConf)
        {
            float probThreshold = 0.85f;
            string envId = mpcExtensions.Simulation.GetActiveEnvironmentId();
            bool environmentRestart = mpcConf.ResetEnvironment || mpcConf.ResetHistory;
            if (mpcConf.ResetHistory)
            {
                mpcExtensions.Simulation.Simulator.ResetCurrentEnvironmentHistory();
            }

            List<ITask> tasks = mpcExtensions.GetTasks().ToList();

            float[] environmentFeatures = mpcExtensions.Simulation.Simulator.Environment.GetFeature();
            (int seenClass, float seenProb) = mpcConf.MLClassifier.GetClassification(environmentFeatures, "Seen");
            bool isClassifierEnabled = seenClass == 1 && seenProb >= probThreshold;
            LastSeenConfidence = seenClass == 1 ? seenProb : 0;

            // Fallback groups keyed by GoalGroupID, holding only tasks flagged RunIfLowConfidence;
            // groups without such tasks get no fallback.
            List<(int, List<ITask>)> tasksGoal = tasks.Where(t => t.RunIfLowConfidence).GroupBy(t => t.GoalGroupID).Select(group => (group.Key, group.ToList())).ToList();

            Dictionary<int, ITask> selectedGroupTasks = new Dictionary<int, ITask>();
            if (isClassifierEnabled)
            {
                // Groups by Goal, so each goal appears once in selectedTasksGoal.
                List<(string, List<ITask>)> tasksMethodGroup = tasks.GroupBy(t => t.Goal).Select(group => (group.Key, group.ToList())).ToList();
                Dictionary<string, ITask> selectedTasksGoal = new Dictionary<string, ITask>();
                for (int g = 0; g < tasksMethodGroup.Count; g++)
                {
                    mpcExtensions.Simulation.Simulator.SetCurrentTaskGoal(tasksMethodGroup[g].Item1);
                    (int predictedMethodClass, float methodProb) = mpcConf.MLClassifier.GetClassification(mpcExtensions.Simulation.Simulator.Environment.GetFeature(), "Method");
                    // Method classes are 1-based positions in the goal's task list: class 2
                    // selects the second task, and class 0 gives -1 and is rejected.
                    int actionIdx = predictedMethodClass - 1;
                    if (methodProb >= probThreshold && actionIdx < tasksMethodGroup[g].Item2.Count && actionIdx >= 0)
                    {
                        (int trustClass, _) = mpcConf.MLClassifier.GetClassification(mpcExtensions.Simulation.Simulator.Environment.GetFeature(), "Trust");
                        if (trustClass == 1)
                        {
                            selectedTasksGoal.Add(tasksMethodGroup[g].Item1, tasksMethodGroup[g].Item2[actionIdx]);
                        }
                    }
                }

                // When several goals share a GoalGroupID, the first one in dictionary order keeps
                // the group.
                foreach (KeyValuePair<string, ITask> methodTask in selectedTasksGoal)
                {
                    if (!selectedGroupTasks.ContainsKey(methodTask.Value.GoalGroupID))
                    {
                        selectedGroupTasks.Add(methodTask.Value.GoalGroupID, methodTask.Value);
                    }
                }
            }
            // Fills each group the classifier did not cover with its first low-confidence task.
            foreach ((int key, List<ITask> tasksGroup) in tasksGoal)
            {
                if (!selectedGroupTasks.ContainsKey(key) && tasksGroup.Count > 0)
                {
                    selectedGroupTasks.Add(key, tasksGroup.First());
                }
            }

            List<string> completedGoals = new List<string>();
            selectedGroupTasks.Values.ToList().ForEach((task) =>
            {
                mpcExtensions.Simulation.Simulator.SetCurrentTaskGoal(task.Goal);
                mpcExtensions.Simulation.Simulator.CurrentMethod = task.FeatureString;
                mpcExtensions.Simulation.Simulator.MaxControlSteps = task.SearchMethod.ControlDefinition.ControlSteps;
                mpcExtensions.Simulation.Simulator.RecordHistory = task.Options.RecordHistory;
                OptimizationOptions options = new OptimizationOptions(
                    task.SearchMethod.ControlDefinition.ControlSteps,
                    task.SearchMethod.EnvironmentOptions.StateDimension,
                    task.SearchMethod.ControlDefinition
                );
                IMPCOptimization optimizer = _mpcOptimizationProvider.GetOptimizer(task.FeatureString, mpcExtensions.ActionMediatorFactory, options);
                if (optimizer == null)
                    throw new InvalidOperationException("Optimizer creation failed.");
                // Per-task key for stored controls, e.g. "env1" and "route/fast" give
                // "env1_route/fast".
                string environmentID = envId + "_" + task.FeatureString;
                mpcExtensions.Simulation.AddAdditionalEnvironmentIds(envId, environmentID);
                if (environmentRestart)
                {
                    mpcExtensions.Simulation.Simulator.ResetEnvironment();
                    if (mpcConf?.ControlsValueProvider != null)
                    {
                        if (mpcConf.ResetHistory)
                        {
                            mpcConf.ControlsValueProvider.ResetBestControlValues(environmentID);
                        }
                        mpcConf.ControlsValueProvider.ReverseSampler = mpcExtensions.SamplerFactory.CreateReverseSampler(task.SearchMethod.ControlDefinition);
                        mpcConf.ControlsValueProvider.SampleMapperFactory = mpcExtensions.SampleMapperFactory;
                        // Passes only the text after the last '/', e.g. "fast".
                        mpcConf.ControlsValueProvider.ActionNameMapper = task.FeatureString.Split('/').Last();
                        List<float[]> bestControlValues = mpcConf.ControlsValueProvider.GetBestControlValues(environmentID) ?? new List<float[]>();
                        // Only a stored set with at least one non-empty step seeds the optimizer.
                        if (bestControlValues.Any(array => array.Length > 0))
                            optimizer.SetBestControls(bestControlValues);
                    }
                }
                // With an enabled routing objective, iterations repeat until it stops; otherwise
                // exactly one iteration runs.
                if (task.SearchMethod.RoutingObjectiveService?.IsEnabled ?? false)
                {
                    Optimize(optimizer, mpcExtensions.Simulation, task.SearchMethod.RoutingObjectiveService);
                }
                else
                {
                    OptimizeOneIteration(optimizer, mpcExtensions.Simulation);
                }
                // The simulator's current control and its LastStateCost are offered for saving,
                // flattened to float arrays per step.
                if (mpcExtensions.Simulation.Simulator.Environment.CurrentControlCost != null && mpcExtensions.Simulation.Simulator.Environment.CurrentControl != null)
                {
                    float cost = mpcExtensions.Simulation.Simulator.Environment.CurrentControlCost.LastStateCost;
                    List<IEnvironmentControlValue[]> currentControl = mpcExtensions.Simulation.Simulator.Environment.CurrentControl.GetControlValues();
                    if (mpcConf.SaveControlValues)
                    {
                        mpcConf.ControlsValueProvider?.SaveIfBestControlValues(
                            environmentID,
                            currentControl.Select(ca => ca.Select(cv => cv.Value).ToArray()).ToList(),
                            cost);
                    }
                }

                environmentRestart = true;
                if (mpcConf.ControlsValueProvider != null)
                {
                    // Cleared after each task so the next task sets its own mapper name.
                    mpcConf.ControlsValueProvider.ActionNameMapper = "";
                }
                completedGoals.Add(task.FeatureString);
            });
        }

        /// <summary>
        /// Runs one OptimizeCost and then copies the master environment back. The finally block
        /// clears the guard even when either call throws.
        /// </summary>
        private bool OptimizeOneIteration(IMPCOptimization optimizer, ISimulationMediator simulation)
        {
            if (_flagOptimizingCurrentIteration)
            {
                return false;
            }
            try
            {
                _flagOptimizingCurrentIteration = true;
                optimizer.OptimizeCost(simulation.Simulator);
                optimizer.CopyBestEnvironment(simulation.Simulator);
            }
            finally
            {
                _flagOptimizingCurrentIteration = false;
            }
            return true;
        }

        private void Optimize(IMPCOptimization optimizer, ISimulationMediator simulation, IRoutingObjectiveService objective)
        {
            if (objective == null || !objective.IsEnabled)
                throw new InvalidOperationException("Active routing objective service not provided.");
            // Feeds the controller cost to the objective on each pass; right after an optimizer
            // Reset that cost is float.MaxValue.
            while (objective.ContinueRouting(optimizer.GetControllerCost()))
            {
                OptimizeOneIteration(optimizer, simulation);
            }
            // Resetting at the end makes the optimizer's next OptimizeCost restart its controller.
            optimizer.Reset();
        }
    }
}
