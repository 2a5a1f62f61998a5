/*
 * Runs a sampling-based trajectory optimization for one task. Each call to OptimizeCost asks
 * ControlPBP for a control per trajectory at every step, sends those controls to the MPC
 * simulation, and feeds the resulting states and costs back into the controller. Per-step prior
 * mean and standard deviation arrays are filled by SetBestControls and passed to the controller
 * when it samples and updates. A best control trajectory is kept across calls only once replaying
 * it on a cloned environment confirms its cost. Reset, or a changed environment, clears controller
 * state at the start of the next OptimizeCost. CopyBestEnvironment afterwards pushes the master
 * simulation context into the simulator when that context scores better.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.CPBPNET;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC.Result;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Services.MPC;
using BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;
using MathNet.Numerics;
using MathNet.Numerics.Statistics;

namespace BelviLix.AutoDesign.Engine.V2.MPC;

public class MPCOptimization : IMPCOptimization
{
    /// <summary>
    /// Static switch for TrackOptActions; while it is false that method returns at once.
    /// </summary>
    private static bool flagDebugOptTransitions = false;
    
    /// <summary>
    /// Set by SetBestControls so that the next OptimizeCost replays the seeded trajectory and hands
    /// its real cost to the controller; it is cleared after that one use.
    /// </summary>
    private bool                         flagCheckBestCost = false;
    private ControlPBP                   controller;
    

    /// <summary>
    /// Per-step prior mean and std, passed to the controller when sampling and updating. Each entry
    /// starts as an empty array and gets nControlDim values only in SetBestControls.
    /// </summary>
    private List<float[]> priorControlMean;
    private List<float[]> priorControlStd;
    /// <summary>
    /// Scratch list of nSteps arrays, reused to receive the controller's best trajectory near the
    /// end of each OptimizeCost.
    /// </summary>
    private List<float[]> tempBufferControls;

    /// <summary>
    /// Holds nTrajectories + 1 lists of nSteps control arrays; TrackOptActions writes reconstructed
    /// controls into the first nTrajectories of them.
    /// </summary>
    private List<List<float[]>> trajectoryControls;
    
    /// <summary>
    /// Final cost per trajectory, written only when a result for the last step arrives. A
    /// trajectory with no last-step result keeps its value from the previous iteration.
    /// </summary>
    private double[] TrajectoryCosts;
    private bool[] TrajectoryCompleted;
    
    private int nTrajectories;
    private int nSteps;
    private int nControlDim;

    private int                    iterationCount;
    private IControlDefinition     _controlDefinition;
    private IMPCSimulation         _mpcSimulation;
    private IDomainExtensionMPC    _domainExtensionMPC;
    private IEnvironmentControlCost _bestCost;
    private ISimulationProgressSink _simulationProgressSink;

    /// <summary>
    /// Set by Reset, then read and cleared at the start of the next OptimizeCost, which
    /// reinitializes the controller.
    /// </summary>
    private bool IsReset = false;

    public void Reset()
    {
        IsReset = true;
    }

    public double GetControllerCost()
    {
        // Until the next OptimizeCost clears the reset flag, the caller sees float.MaxValue
        // instead of the controller's best cost.
        if (IsReset) return float.MaxValue;

        return controller.GetBestCost();
    }

    public MPCOptimization(IDomainExtensionMPC de, IMPCSimulationFactory mpcSimulationFactory, ISimulationProgressSink simulationProgressSink, OptimizationOptions options)
    {
        _domainExtensionMPC = de;
        _controlDefinition  = options.ControlDefinition;
        _simulationProgressSink = simulationProgressSink;

        nTrajectories  = options.ControlDefinition.TrajectoryCount;
        nSteps         = options.StepCount;
        nControlDim    = _controlDefinition.ControlDimension;

        int nStates    = options.StateDimension*2;
        
        controller = new ControlPBP(nTrajectories, nSteps, nStates, nControlDim);

        trajectoryControls = new List<List<float[]>>();
        for (int t=0; t<nTrajectories + 1; t++)
        {
            trajectoryControls.Add(new List<float[]>());
            for (int i=0; i<nSteps; i++)
            {
                trajectoryControls[t].Add(new float[nControlDim]);
            }
        }
        
        // One slot per step, so both prior lists can be indexed by step before SetBestControls
        // fills them.
        priorControlMean   = new List<float[]>(nSteps);
        priorControlStd    = new List<float[]>(nSteps);
        tempBufferControls    = new List<float[]>(nSteps);
        for (int i=0; i<nSteps; i++)
        {
            priorControlMean.Add(Array.Empty<float>());
            priorControlStd.Add(Array.Empty<float>());
            tempBufferControls.Add(new float[nControlDim]);
        }

        TrajectoryCosts     = new double[nTrajectories];
        TrajectoryCompleted = new bool[nTrajectories];

        _mpcSimulation = mpcSimulationFactory.CreateSimulation(options, _controlDefinition, _domainExtensionMPC);
    }

    public IEnvironmentControl BestControls { get; private set; }

    public void CopyBestEnvironment(ISimulator simulator)
    {
        var context = _mpcSimulation.SimulationContext.MasterContext;
        // Nothing is copied until the master context has both a control and its cost.
        if (context?.CurrentControl is null || context.CurrentControlCost is null)
            return;

        // The master context replaces the simulator's environment when the simulator has no
        // control yet or when its last state cost is higher. For example, simulator 12.0 against
        // master 9.5 copies; 9.5 against 12.0 keeps the simulator's environment.
        if (simulator.EnvironmentMediator.CurrentEnvironment.CurrentControl is null
            || simulator.EnvironmentMediator.CurrentEnvironment.CurrentControlCost.LastStateCost > context.CurrentControlCost.LastStateCost)
        {
            simulator.UpdateEnvironment(_mpcSimulation.SimulationContext.MasterContext);
        }
    }

    /// <summary>
    /// Seeds the optimizer with a known trajectory and modifies the input list in place. The list
    /// is padded to nSteps with zero rows, and any row shorter than nControlDim is replaced by a
    /// zero row, so a 2-value row with nControlDim 3 becomes [0,0,0]. Each step's prior mean
    /// becomes that row with std 0.5 in every dimension, and the controller takes the padded list
    /// as its best trajectory.
    /// </summary>
    public void SetBestControls(List<float[]> inputControlTrajectory)
    {
        while (inputControlTrajectory.Count < nSteps)
        {
            inputControlTrajectory.Add(new float[nControlDim]);
        }

        flagCheckBestCost = true;

        List<float[]> bestControlTrajectory = new List<float[]>(nSteps);
        for (int t=0; t<nSteps; t++)
        {
            if (priorControlMean[t].Length == 0)
            {
                priorControlMean[t] = new float[nControlDim];
            }
            if (priorControlStd[t].Length == 0)
            {
                priorControlStd[t] = new float[nControlDim];
            }

            bestControlTrajectory.Add(new float[nControlDim]);
            if (inputControlTrajectory[t].Length < nControlDim)
            {
                inputControlTrajectory[t] = new float[nControlDim];
            }
            for (int k=0; k<nControlDim; k++)
            {
                bestControlTrajectory[t][k] = inputControlTrajectory[t][k];
            }
            BestControls = new EnvironmentControl(_controlDefinition, bestControlTrajectory);
            for (int k=0; k<nControlDim; k++)
            {
                priorControlMean[t][k] = inputControlTrajectory[t][k];
                priorControlStd[t][k]  = 0.5f;
            }
        }
        controller.SetBestTrajectoryControls(inputControlTrajectory);
    }
    
    public void OptimizeCost(ISimulator simulator, MPCSimulationMode mode)
    {
        //Optimizer reset
        if (simulator.EnvironmentMediator.IsEnvironmentChanged() || IsReset)
        {
            controller.Reset();
            _bestCost = null;
            simulator.EnvironmentMediator.ResetEnvironmentChanged();
            _domainExtensionMPC.ActionMediatorFactory.Reset();
            iterationCount = 0;
            IsReset        = false;
        }

        _mpcSimulation.SimulationContext.Init(simulator.EnvironmentMediator.CurrentEnvironment, _controlDefinition, true);

        //Pass best found solution to current iteration
        if (flagCheckBestCost && BestControls is not null)
        {
            // The seeded controls are replayed on a clone of the current environment, so the
            // controller compares new samples against their actual total cost.
            var environmentCost = GetTrajectoryCost(simulator, BestControls);
            controller.SetBestCost(environmentCost.TotalCost);
            
            flagCheckBestCost = false;
        }
        float[] masterState = _mpcSimulation.SimulationContext.GetMasterState();
        controller.StartIteration(false, masterState);

        for (int step = 0; step < nSteps; step++)
        {
            controller.StartPlanningStep(step);

            // One control is sampled per trajectory from the current step's prior and paired with
            // the controller's previous sample index for that trajectory.
            var trajectoryControlValues = Enumerable.Range(0, nTrajectories).Select(t =>
            {
                float[] sampledControl = controller.GetControl(t, priorControlMean[step], priorControlStd[step]);

                int previousSampleIdx = controller.GetPreviousSampleIdx(t);
                
                return new TrajectoryControl(t, previousSampleIdx, sampledControl);
            }).ToList();

            var simulationResults = _mpcSimulation.SimulateStep(trajectoryControlValues, step);

            // Null results are dropped and the rest are applied in trajectory order, so controller
            // updates do not depend on the order in which the simulation returned them.
            ApplySimulationResults(simulationResults.Where(sr => sr != null).OrderBy(sr => sr.TrajectoryIndex).ToList());

            _mpcSimulation.SimulationContext.CopyContexts(false);

            controller.EndPlanningStep(step);
        }

        controller.EndIteration();
        TrackOptActions(simulator);

        (double meanTrajectoryCost, double stdTrajectoryCost) = Statistics.MeanStandardDeviation(TrajectoryCosts);
        
        // Store best cost and control

        controller.GetBestTrajectoryControls(tempBufferControls);
        // The controller's best trajectory is replayed on a cloned environment to obtain both its
        // total cost and its last state cost.
        var bestEnvCost = GetTrajectoryCost(simulator, new EnvironmentControl(_controlDefinition, tempBufferControls));

        double bestControllerCost = controller.GetBestCost();
        // A candidate is considered when no best exists yet, when the controller's cost did not
        // rise, or when the replay's last state cost is lower. It is considered only if the mean
        // final trajectory cost is positive, which excludes an iteration whose stored costs are
        // all zero.
        if ((_bestCost is null || bestControllerCost <= _bestCost.TotalCost || bestEnvCost.LastStateCost < _bestCost.LastStateCost)
            && meanTrajectoryCost > 0)
        {
            // The best is stored only when the replayed total agrees with the controller's cost
            // (cast to float) under Precision.AlmostEqual. Otherwise the previous best is kept,
            // but it is still passed on below.
            if (Precision.AlmostEqual(bestEnvCost.TotalCost, (float)bestControllerCost))
            {
                _bestCost = bestEnvCost;
                controller.GetBestTrajectoryControls(tempBufferControls);
                BestControls = new EnvironmentControl(_controlDefinition, tempBufferControls);
            }

            //Pass best found solution to next iteration
            if (BestControls is not null)
            {
                _mpcSimulation.SimulationContext.SetMasterContextControls(BestControls);
            }
        }
        // After the increment, progress reports iterations, trajectories sampled and steps
        // simulated. With 16 trajectories, 10 steps and 3 iterations it sends 3, 48 and 480, plus
        // the best last state cost or, before one exists, the controller's cost.
        iterationCount++;

        // Report progress
        _simulationProgressSink.UpdateProgress(iterationCount, nTrajectories * iterationCount, nTrajectories * nSteps * iterationCount, _bestCost?.LastStateCost ?? bestControllerCost);
    }

    /// <summary>
    /// Scores a control trajectory on a clone of the current environment: a new action mediator is
    /// created for the clone, applies all controls and returns the resulting cost.
    /// </summary>
    private IEnvironmentControlCost GetTrajectoryCost(ISimulator simulator, IEnvironmentControl controls)
    {
        IEnvironment environmentToSimulate = simulator.EnvironmentMediator.CurrentEnvironment.Clone(true);
        var actionMediator = _domainExtensionMPC.ActionMediatorFactory.CreateForEnvironment(environmentToSimulate, _controlDefinition);
        return actionMediator.ApplyControl(controls);
    }

    /// <summary>
    /// Diagnostic pass that rebuilds each trajectory's control sequence by following the
    /// controller's stored previous-sample indices backwards from the last step. It then replays
    /// each sequence on a cloned environment and counts the trajectories whose summed step cost
    /// differs from the controller's stored cost.
    /// </summary>
    private void TrackOptActions(ISimulator simulator)
    {
        if (!flagDebugOptTransitions) return;
        
        var optTrajs = new List<List<int>>();
        
        for (int t=0; t<nTrajectories; t++)
        {
            optTrajs.Add(new List<int>());

            // The walk starts from the trajectory's own sample at the last step and moves back one
            // step at a time; reversing afterwards puts optTrajs[t] in step order.
            int sampleIdx = t;

            for (int step=nSteps-1; step>=0; step--)
            {
                controller.GetStoredSampledControl(sampleIdx, step, trajectoryControls[t][step]);
                
                optTrajs[t].Add(sampleIdx);
                
                sampleIdx = controller.GetStoredPreviousSampleIdxAtStep(sampleIdx, step);
            }
            optTrajs[t].Reverse();
        }
        
        int morphedTrajectories = 0;
        for (int t = 0; t < nTrajectories; t++)
        {
            var environmentToSimulate = simulator.EnvironmentMediator.CurrentEnvironment.Clone(true);
            var actionMediator        = _domainExtensionMPC.ActionMediatorFactory.CreateForEnvironment(environmentToSimulate, _controlDefinition);

            double trajectoryCost = 0;

            for (int step = 0; step < nSteps; step++)
            {
                float rcost = actionMediator.ApplyStep(trajectoryControls[t][step], step);

                int oldIdx = optTrajs[t][step];

                trajectoryCost += rcost;
            }

            double storeTrajCost = controller.GetTrajectoryCost(t);
            if (trajectoryCost != storeTrajCost)
            {
                morphedTrajectories++;
            }
        }
    }  
   
    private void ApplySimulationResults(List<IMPCSimulationResult> results)
    {
        results.ForEach(res =>
        {
            ApplySimulationStep(res.TrajectoryIndex, res.Step, res.State, res.StateCost, res.ControlCost);
        });
    }

    /// <summary>
    /// Feeds one step's outcome to the controller, using state cost plus control cost as the step
    /// cost. At the last step, the controller's accumulated trajectory cost is copied into
    /// TrajectoryCosts.
    /// </summary>
    private void ApplySimulationStep(int trajectoryIdx, int step, float[] state, float stateCost, float controlCost)
    {
        // The completion flag is false while the controller is being updated and becomes true
        // afterwards, whether or not the update threw.
        TrajectoryCompleted[trajectoryIdx] = false;

        try
        {
            controller.UpdateResults(trajectoryIdx, state, stateCost + controlCost, priorControlMean[step],
                priorControlStd[step]);

            if (step == nSteps - 1) TrajectoryCosts[trajectoryIdx] = controller.GetTrajectoryCost(trajectoryIdx);
        }
        catch (Exception)
        {
            // If the update throws, the same trajectory is recorded with a cost of 1e20, so it is
            // heavily penalized instead of the exception escaping the step.
            controller.UpdateResults(trajectoryIdx, state, 1 * 1e20f, priorControlMean[step], priorControlStd[step]);
        }

        TrajectoryCompleted[trajectoryIdx] = true;
    }

}
