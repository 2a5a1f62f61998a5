/*
 * Drives the MPC search for every task of a domain. It classifies whether the current environment
 * has been seen and keeps one task per goal group. For each task it configures the simulator,
 * obtains an optimizer, optionally resets the environment and seeds stored best controls, and then
 * optimizes. Afterwards the simulator's best control and its cost can be saved under an
 * environment-and-task id. When a routing objective is enabled, optimizer iterations repeat until
 * it stops them; otherwise one iteration runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Services;
using BelviLix.AutoDesign.Engine.V2.Extensions;
using BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;
using MathNet.Numerics;
using MathNet.Numerics.Statistics;

namespace BelviLix.AutoDesign.Engine.V2.Services.Internal;

public class MPCSolver : IMPCSolver
{
    private IMPCOptimizationProvider _mpcOptimizationProvider;
    /// <summary>
    /// True only while OptimizeOneIteration is inside an optimizer call; a finally block clears it.
    /// </summary>
    private bool                     _flagOptimizingCurrentIteration = false;

    /// <summary>
    /// Classifier confidence from the latest Solve when the classifier returned class 1, otherwise
    /// 0.
    /// </summary>
    public float LastSeenConfidence { get; private set; }

    public MPCSolver(IMPCOptimizationProvider mpcOptimizationProvider) {
        _mpcOptimizationProvider = mpcOptimizationProvider;
    }

    public void Solve(IDomainExtensionMPC mpcExtensions, IMPCSolverConfiguration mpcConf) {
        // Confidence that a class-1 result must reach for the environment to count as seen.
        const float LOW_CONFIDENCE_THRESHOLD = 0.85f;

        var envId = mpcExtensions.Simulator.GetCurrentEnvironmentId();

        if (mpcConf.ResetHistory) {
            mpcExtensions.Simulator.EnvironmentMediator.ResetCurrentEnvironmentHistory();
        }

        if (mpcConf.ResetEnvironment) {
            mpcExtensions.Simulator.EnvironmentMediator.ResetEnvironment();
        }

        //detect seen
        List<ITask> allTasks = mpcExtensions.GetTasks().ToList();
        float[]     feature = mpcExtensions.Simulator.GetCurrentEnvironmentFeature();
        bool isSeen;
        (int res, float confidence) = mpcConf.MLClassifier.GetClassification(feature, "Seen");
        // Class 1 at 0.80 is not seen but still sets LastSeenConfidence to 0.80; any other class
        // gives not seen and a confidence of 0.
        if (res == 1) {
            isSeen = confidence >= LOW_CONFIDENCE_THRESHOLD;
        }
        else {
            isSeen = false;
        }

        LastSeenConfidence = res == 1 ? confidence : 0f;

        //tasks marked as confidence dependent
        var confidentDependentTasks = allTasks
                                     .Where(t => t.RunIfLowConfidence)
                                     .GroupBy(t => t.GoalGroupID)
                                     .Select(group => (group.Key, group.ToList()))
                                     .ToList();

        var processedTasks = new Dictionary<int, ITask>();
        // GroupBy keeps goals in order of first appearance, so the task kept for each group id is
        // the first one met when walking goals in that order.
        var processedGoals = allTasks.GroupBy(t => t.Goal).ToList();

        foreach (var goal in processedGoals)
        {
            foreach (var task in goal)
            {
                // Only the first task seen for each GoalGroupID is kept; later tasks sharing a
                // group id are skipped.
                processedTasks.TryAdd(task.GoalGroupID, task);
            }
        }
        
        // True when this call reset anything, and forced to true after the first task. Every later
        // task therefore resets the environment and reloads stored controls. With both flags false
        // and three tasks, the first runs on the environment as it is and the other two start from
        // a reset.
        var environmentRestart = mpcConf.ResetEnvironment || mpcConf.ResetHistory;
        var completedGoals     = new List<string>();

        processedTasks.Values.ToList().ForEach(task =>
        {
            // The simulator is set up with the task's goal, feature string, control step count and
            // history setting before the optimizer is requested.
            mpcExtensions.Simulator.SetCurrentTaskGoal(task.Goal);
            mpcExtensions.Simulator.CurrentMethod                  = task.FeatureString;
            mpcExtensions.Simulator.MaxControlSteps                = task.SearchMethod.ControlDefinition.ControlSteps;
            mpcExtensions.Simulator.EnvironmentMediator.RecordHistory = task.Options.RecordHistory;

            OptimizationOptions optimizationOptions = new OptimizationOptions(task.SearchMethod.ControlDefinition.ControlSteps,
                                                       task.SearchMethod.EnvironmentOptions.StateDimension,
                                                       task.SearchMethod.ControlDefinition,
                                                       mpcExtensions);

            // The provider chooses the optimizer by feature string and options; a null result
            // stops the whole Solve with an exception.
            IMPCOptimization optimizer = _mpcOptimizationProvider.GetOptimizer(task.FeatureString, mpcExtensions, optimizationOptions);

            if (optimizer is null)
            {
                throw new InvalidOperationException("Optimizer creation failed.");
            }

            // Per-task id: base id env7 with feature string a/b gives env7_a/b. It is registered
            // with the mediator and is the key for stored best controls.
            string environmentId = $"{envId}_{task.FeatureString}";
            mpcExtensions.Simulator.EnvironmentMediator.AddAdditionalEnvironmentIds(envId, environmentId);
            
            if (environmentRestart)
            {
                mpcExtensions.Simulator.EnvironmentMediator.ResetEnvironment();
                // With a provider, stored controls for this id are cleared on a history reset. The
                // provider also gets the reverse sampler, the sample mapper factory and the last
                // segment of the feature string (a/b gives b), and then supplies stored controls
                // for this id.
                if (mpcConf?.ControlsValueProvider is not null)
                {
                    if (mpcConf.ResetHistory)
                    {
                        mpcConf.ControlsValueProvider.ResetBestControlValues(environmentId);
                    }

                    if (mpcExtensions.SamplerFactory is not null)
                    {
                        mpcConf.ControlsValueProvider.ReverseSampler =
                            mpcExtensions.SamplerFactory.CreateReverseSampler(task.SearchMethod.ControlDefinition);
                    }
                    mpcConf.ControlsValueProvider.SampleMapperFactory = mpcExtensions.SampleMapperFactory;
                    mpcConf.ControlsValueProvider.ActionNameMapper = task.FeatureString.Split('/').Last();
                    var storedControlValues =
                        mpcConf.ControlsValueProvider.GetBestControlValues(environmentId) ?? new List<float[]>();

                    // Stored controls are used only if at least one row has values; an empty list,
                    // or one with only empty rows, leaves the optimizer unseeded.
                    if (storedControlValues.Any(array => array.Length != 0))
                    {
                        optimizer.SetBestControls(storedControlValues);
                    }
                }
            }
            
            // A null or disabled routing service falls back to a single iteration.
            if (task.SearchMethod.RoutingObjectiveService?.IsEnabled ?? false)
            {
                Optimize(optimizer, mpcExtensions.Simulator, task.SearchMethod.RoutingObjectiveService, mpcExtensions.SimulationMode);
            }
            else //default behaviour
            {
                OptimizeOneIteration(optimizer, mpcExtensions.Simulator, mpcExtensions.SimulationMode);
            }

            //if best cost from control found
            if (mpcExtensions.Simulator.GetEnvironment().CurrentControlCost != null &&
                mpcExtensions.Simulator.GetEnvironment().CurrentControl != null)
            {
                // When the environment holds a control and its cost after optimizing, the control
                // values are flattened to one float array per row. If saving is enabled, they are
                // handed to the provider together with the last state cost.
                var bestTaskCost = mpcExtensions.Simulator.GetEnvironment().CurrentControlCost.LastStateCost;
                List<IEnvironmentControlValue[]> bestControls =
                    mpcExtensions.Simulator.GetEnvironment().CurrentControl.GetControlValues();

                //Save Control Values if best
                if (mpcConf.SaveControlValues)
                {
                    mpcConf.ControlsValueProvider?.SaveIfBestControlValues(
                        environmentId,
                        bestControls
                           .Select(ca => ca.Select(cv => cv.Value).ToArray()).ToList(),
                        bestTaskCost);
                }
            }

            // The action name mapper is cleared so the next task does not inherit this task's
            // value.
            environmentRestart = true;
            if (mpcConf.ControlsValueProvider is not null)
            {
                mpcConf.ControlsValueProvider.ActionNameMapper = "";
            }

            completedGoals.Add(task.FeatureString);
        });
    }

    /// <summary>
    /// Returns false without running when an iteration is already in progress. Otherwise it runs
    /// OptimizeCost and then CopyBestEnvironment and returns true; the finally block clears the
    /// flag even if the optimizer throws.
    /// </summary>
    private bool OptimizeOneIteration(IMPCOptimization optimizer, ISimulator simulator, MPCSimulationMode mode)
    {
        if (_flagOptimizingCurrentIteration)
        {
            return false;
        }

        try
        {
            _flagOptimizingCurrentIteration = true;

            optimizer.OptimizeCost(simulator, mode);
            optimizer.CopyBestEnvironment(simulator);
        }
        finally
        {
            _flagOptimizingCurrentIteration = false;
        }

        return true;
    }

    /// <summary>
    /// Repeats single iterations while the routing objective accepts the optimizer's current cost.
    /// It then calls Reset, so the next OptimizeCost restarts the controller and GetControllerCost
    /// reports float.MaxValue until that call.
    /// </summary>
    private void Optimize(IMPCOptimization optimizer, ISimulator simulator, IRoutingObjectiveService objective, MPCSimulationMode mode)
    {
        if (objective?.IsEnabled is not true)
        {
            throw new InvalidOperationException("Active routing objective service not provided.");
        }
        
        while (objective.ContinueRouting(optimizer.GetControllerCost()))
        {
            OptimizeOneIteration(optimizer, simulator, mode);
        }

        optimizer.Reset();
    }
}
