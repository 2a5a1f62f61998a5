/*
 * Runs a sampling-based planner over a fixed horizon and keeps the best control sequence it finds.
 * Each OptimizeCost call optionally resets the ControlPBP controller and then re-initialises the
 * simulation context from the simulator's environment. For every step it advances all trajectories
 * in parallel, each continuing from the context of the sample the controller names as its
 * predecessor. The controller's best trajectory is re-simulated and only adopted when its cost
 * agrees. SetBestControls seeds the per-step prior mean and standard deviation and arms a one-off
 * cost check for the next OptimizeCost. CopyBestEnvironment pushes the master context back into
 * the simulator.
 */
using MathNet.Numerics;
using MathNet.Numerics.Statistics;
using BelviLix.AutoDesign.CPBPNET;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Engine.V1.MPC
{
    public class MPCOptimization : IMPCOptimization
    {
        /// <summary>
        /// Constant false, so TrackOptActions returns at once.
        /// </summary>
        private static readonly bool flagDebugOptTransitions = false;
        /// <summary>
        /// Set by SetBestControls and cleared once OptimizeCost has scored BestControls and given
        /// that cost to the controller.
        /// </summary>
        private bool flagCheckBestCost = false;

        private ControlPBP controller;
        /// <summary>
        /// Per-step prior mean and deviation passed to the controller when sampling; each entry is
        /// a zero-length array until SetBestControls fills it with nControlDim values.
        /// </summary>
        private List<float[]> priorControlMean;
        private List<float[]> priorControlStd;
        private List<float[]> tempBufferControls;
        /// <summary>
        /// One list of nSteps control vectors for each of nTrajectories + 1 slots, filled only by
        /// TrackOptActions.
        /// </summary>
        private List<List<float[]>> trajectoryControls;
        private List<List<IEnvironment>> trajectoryEnvironments;
        private List<bool[]> IsValidEnv;
        /// <summary>
        /// Total cost per trajectory, written at the last planning step and summarised as a mean
        /// and deviation after each iteration.
        /// </summary>
        private double[] TrajectoryCosts;
        private bool[] TrajectoryCompleted;

        private int nTrajectories;
        private int nSteps;
        private int nControlDim;

        private SimulationContext simulationContext;
        private IControlDefinition _controlDefinition;
        private IActionMediatorFactory _actionMediatorFactory;

        /// <summary>
        /// Cost of the last adopted best trajectory; null after a controller reset, which makes the
        /// next iteration's result acceptable on the cost test alone.
        /// </summary>
        private IEnvironmentControlCost _bestCost;

        public IEnvironmentControl? BestControls { get; private set; }
        /// <summary>
        /// Set by Reset and cleared at the start of the next OptimizeCost, which then restarts the
        /// controller.
        /// </summary>
        private bool IsReset;

        public void Reset()
        {
            IsReset = true;
        }

        /// <summary>
        /// While a reset is pending this reports float.MaxValue instead of querying the controller.
        /// </summary>
        public double GetControllerCost()
        {
            if (IsReset) return float.MaxValue;
            return controller.GetBestCost();
        }

        public MPCOptimization(
                IActionMediatorFactory amf,
                Models.MPC.OptimizationOptions options)
        {
            _actionMediatorFactory = amf;
            _controlDefinition = options.ControlDefinition;
            nTrajectories = options.ControlDefinition.TrajectoryCount;
            nSteps = options.StepCount;
            nControlDim = _controlDefinition.ControlDimension;
            // History capacity for the controller: StateDimension times
            // EnvironmentControl.MaxControlStepsUltimatum, e.g. 4 and 10 give 40.
            int sampleHistoryCount = options.StateDimension * EnvironmentControl.MaxControlStepsUltimatum;
            // Create the controller
            controller = new ControlPBP(nTrajectories, nSteps, sampleHistoryCount, nControlDim);
            trajectoryControls = new List<List<float[]>>();
            trajectoryEnvironments = new List<List<IEnvironment>>();
            // Builds nTrajectories + 1 slots; each control slot gets nSteps zeroed vectors, and
            // each environment list starts empty and grows in SimulateOneStep.
            for (int do_int = 0; do_int < nTrajectories + 1; do_int++)
            {
                trajectoryControls.Add(new List<float[]>());
                trajectoryEnvironments.Add(new List<IEnvironment>());
                for (int i = 0; i < nSteps; i++)
                {
                    trajectoryControls[do_int].Add(new float[nControlDim]);
                }
            }
            priorControlMean = new List<float[]>(nSteps);
            priorControlStd = new List<float[]>(nSteps);
            tempBufferControls = new List<float[]>(nSteps);
            IsValidEnv = new List<bool[]>(nSteps);
            for (int i = 0; i < nSteps; i++)
            {
                priorControlMean.Add(new float[0]);
                priorControlStd.Add(new float[0]);
                tempBufferControls.Add(new float[nControlDim]);
                IsValidEnv.Add(new bool[nTrajectories]);
            }
            // Holds the master context and one context per trajectory; SimulateOneStep reads and
            // writes them, and CopyContexts runs after every step.
            simulationContext = new SimulationContext(amf, nTrajectories);
            TrajectoryCosts = new double[nTrajectories];
            TrajectoryCompleted = new bool[nTrajectories];
        }

        /// <summary>
        /// The master context replaces the simulator's environment only if the master has both a
        /// control and a cost. The simulator must also have no control yet, or a higher
        /// LastStateCost than the master.
        /// </summary>
        public void CopyBestEnvironment(ISimulator simulator)
        {
            // Copy over the best environment from the optimization to the main environment
            IEnvironment? masterEnv = simulationContext.MasterContext;
            if (masterEnv?.CurrentControl != null && masterEnv?.CurrentControlCost != null &&
                (simulator.Environment.CurrentControl == null || simulator.Environment.CurrentControlCost.LastStateCost > masterEnv.CurrentControlCost.LastStateCost))
            {
                simulator.UpdateEnvironment(simulationContext.MasterContext);
            }
        }

        public void SetBestControls(List<float[]> inputControlTrajectory)
        {
            // Pads the caller's own list with zero vectors up to nSteps, e.g. one entry with
            // nSteps = 3 gains two.
            while (inputControlTrajectory.Count < nSteps)
            {
                inputControlTrajectory.Add(new float[nControlDim]);
            }
            // Makes the next OptimizeCost score these controls and give that cost to the
            // controller.
            flagCheckBestCost = true;
            List<float[]> tempBestControl = new List<float[]>(nSteps);
            for (int t = 0; t < nSteps; t++)
            {
                // Prior arrays start zero-length and are sized here before the copy below writes
                // into them.
                if (priorControlMean[t].Length == 0)
                {
                    priorControlMean[t] = new float[nControlDim];
                }
                if (priorControlStd[t].Length == 0)
                {
                    priorControlStd[t] = new float[nControlDim];
                }
                tempBestControl.Add(new float[nControlDim]);
                // A step vector shorter than nControlDim is replaced by zeros instead of being
                // partly copied.
                if (inputControlTrajectory[t].Length < nControlDim)
                {
                    inputControlTrajectory[t] = new float[nControlDim];
                }
                for (int d = 0; d < nControlDim; d++)
                {
                    tempBestControl[t][d] = inputControlTrajectory[t][d];
                }
                // Rebuilt every pass; the last pass sees all nSteps entries.
                this.BestControls = new EnvironmentControl(_controlDefinition, tempBestControl);
                for (int d = 0; d < nControlDim; d++)
                {
                    priorControlMean[t][d] = inputControlTrajectory[t][d];
                    // The input becomes the sampling prior mean, with a fixed deviation of 0.5 per
                    // dimension.
                    priorControlStd[t][d] = 0.5f;
                }
            }
            this.controller.SetBestTrajectoryControls(inputControlTrajectory);
        }

        public void OptimizeCost(ISimulator simulator, MPCSimulationMode mode) => OptimizeCost(simulator);

        public void OptimizeCost(ISimulator simulator)
        {
            // A changed environment or a pending Reset restarts the controller and mediator
            // factory and drops _bestCost.
            if (simulator.IsEnvironmentChanged() || IsReset)
            {
                controller.Reset();
                _bestCost = null;
                simulator.ResetEnvironmentChanged();
                this._actionMediatorFactory.Reset();
                IsReset = false;
            }

            // Reloads the master and trajectory contexts from the simulator's environment before
            // planning.
            simulationContext.Init(simulator.Environment, this._controlDefinition, true);
            if (this.flagCheckBestCost)
            {
                if (this.BestControls != null)
                {
                    IEnvironmentControlCost bestCost = GetTrajectoryCost(simulator, this.BestControls);
                    this.controller.SetBestCost((double)bestCost.TotalCost);
                    this.flagCheckBestCost = false;
                }
            }
            // The controller starts each iteration from the master state features.
            float[] curState = simulationContext.GetMasterState();
            this.controller.StartIteration(false, curState);
            for (int step = 0; step < nSteps; step++)
            {
                this.controller.StartPlanningStep(step);
                // Each SimulateOneStep call writes only its own trajectory's slots in
                // TrajectoryCosts, trajectoryEnvironments and the step's IsValidEnv row.
                System.Threading.Tasks.Parallel.For(0, nTrajectories, (t) =>
                {
                    SimulateOneStep(t, step);
                });

                // Called after every trajectory has finished the step, so the next step's
                // ContextFrom lookups read that step's results.
                simulationContext.CopyContexts(false);
                this.controller.EndPlanningStep(step);
            }
            this.controller.EndIteration();

            // Track the Optimized Actions
            TrackOptActions(simulator);

            (double testMeanStepCost, double testStdStepCost) = TrajectoryCosts.MeanStandardDeviation();

            // The controller's best sequence is re-run from the simulator's environment, giving an
            // independent cost to compare with GetBestCost.
            this.controller.GetBestTrajectoryControls(tempBufferControls);
            IEnvironmentControlCost t_best = GetTrajectoryCost(simulator, new EnvironmentControl(_controlDefinition, tempBufferControls));
            double controllerBestCost = this.controller.GetBestCost();

            // If the cost is Negative or NaN, ignore
            if ((this._bestCost == null || controllerBestCost <= this._bestCost.TotalCost || t_best.LastStateCost < this._bestCost.LastStateCost) && (testMeanStepCost > 0))
            {
                // Reached when there is no stored best, the controller cost does not exceed it, or
                // the final state improved, and the mean trajectory cost is positive. A zero
                // spread is refused unless only one trajectory ran, e.g. costs 2, 2, 2 with three
                // trajectories.
                if ((testStdStepCost > 0) || nTrajectories == 1)
                {
                    // Adopts the trajectory only when the re-simulated total matches the
                    // controller's cost, which is cast to float, within MathNet's default
                    // tolerance.
                    if (MathNet.Numerics.Precision.AlmostEqual(t_best.TotalCost, (float)controllerBestCost))
                    {
                        _bestCost = t_best;
                        this.controller.GetBestTrajectoryControls(tempBufferControls);
                        this.BestControls = new EnvironmentControl(_controlDefinition, tempBufferControls);
                    }
                    // The master context receives BestControls whenever they exist, even if they
                    // were not replaced in this iteration.
                    if (this.BestControls != null)
                    {
                        simulationContext.SetMasterContextControls(this.BestControls);
                    }
                }
            }
        }


        /// <summary>
        /// Scores a full control sequence on a clone from the simulator's environment, using a
        /// fresh mediator, and returns the mediator's cost.
        /// </summary>
        private IEnvironmentControlCost GetTrajectoryCost(ISimulator simulator, IEnvironmentControl controls)
        {
            IEnvironment environment = simulator.Environment.Clone(true);
            IActionMediator actionMediator = this._actionMediatorFactory.CreateForEnvironment(environment, this._controlDefinition);
            return actionMediator.ApplyControl(controls);
        }


        private void TrackOptActions(ISimulator simulator)
        {
            if (!MPCOptimization.flagDebugOptTransitions)
            {
                return;
            }
            List<List<int>> sampleIndices = new List<List<int>>();
            for (int t = 0; t < this.nTrajectories; t++)
            {
                sampleIndices.Add(new List<int>());
                int sampleIdx = t;
                // Walks back from the last step, following each sample's stored predecessor index
                // to rebuild the control sequence that produced trajectory t.
                for (int i = this.nSteps - 1; i >= 0; i--)
                {
                    this.controller.GetStoredSampledControl(sampleIdx, i, this.trajectoryControls[t][i]);
                    sampleIndices[t].Add(sampleIdx);
                    sampleIdx = this.controller.GetStoredPreviousSampleIdxAtStep(sampleIdx, i);
                }
                // Indices were gathered last step first; reversing aligns them with forward step
                // order.
                sampleIndices[t].Reverse();
            }
            int mismatchCount = 0;
            for (int j = 0; j < this.nTrajectories; j++)
            {
                IEnvironment environment = simulator.Environment.Clone(true);
                IActionMediator actionMediator = this._actionMediatorFactory.CreateForEnvironment(environment, this._controlDefinition);
                double accumulatedCost = 0.0;
                for (int i = 0; i < this.nSteps; i++)
                {
                    // Replays the rebuilt controls on a fresh clone and sums step costs for
                    // comparison with the controller's total.
                    float stepCost = actionMediator.ApplyStep(this.trajectoryControls[j][i], i);
                    int index = sampleIndices[j][i];
                    this.trajectoryEnvironments[index][i].IsEqual(environment);
                    accumulatedCost += (double)stepCost;
                }
                double trajectoryCost = this.controller.GetTrajectoryCost(j);
                if (accumulatedCost != trajectoryCost)
                {
                    mismatchCount++;
                }
            }
        }

        /// <summary>
        /// Runs one step for one trajectory and reports its state and cost to the controller.
        /// TrajectoryCompleted brackets the work and is set again even after an exception.
        /// </summary>
        private void SimulateOneStep(int trajectoryIdx, int step)
        {
            this.TrajectoryCompleted[trajectoryIdx] = false;
            IEnvironment environment = this.simulationContext.ContextTo(trajectoryIdx);
            IActionMediator actionMediator = this._actionMediatorFactory.CreateForEnvironment(trajectoryIdx, environment, this._controlDefinition);
            try
            {
                // The controller may resample, so trajectory t can continue from another
                // trajectory's context from the previous step.
                int previousSampleIdx = this.controller.GetPreviousSampleIdx(trajectoryIdx);
                IEnvironment env_pre = this.simulationContext.ContextFrom(previousSampleIdx);
                environment.CopyFrom(env_pre, false);
                // Draws the step's control around the per-step prior; those arrays are zero-length
                // unless SetBestControls has run.
                float[] control = this.controller.GetControl(trajectoryIdx, this.priorControlMean[step], this.priorControlStd[step]);
                float stepCost = actionMediator.ApplyStep(control, step);
                float controlCost = actionMediator.GetControlCost();
                float[] stateFeatures = actionMediator.GetState();
                // Reuses the snapshot slot from earlier iterations and clones only the first time
                // a step is reached.
                if (step < this.trajectoryEnvironments[trajectoryIdx].Count)
                {
                    trajectoryEnvironments[trajectoryIdx][step].CopyFrom(environment, false);
                }
                else
                {
                    trajectoryEnvironments[trajectoryIdx].Add(environment.Clone(false));
                }
                // The reported cost is the step cost plus the control cost.
                this.controller.UpdateResults(trajectoryIdx, stateFeatures, (double)(stepCost + controlCost), this.priorControlMean[step], this.priorControlStd[step]);
                IsValidEnv[step][trajectoryIdx] = environment.IsSolutionValid;
                // Only the final step records the controller's accumulated trajectory cost.
                if (step == this.nSteps - 1)
                {
                    this.TrajectoryCosts[trajectoryIdx] = this.controller.GetTrajectoryCost(trajectoryIdx);
                }
            }
            catch (Exception)
            {
                // A failed step is still reported, with a cost of 1e20, so the controller holds a
                // result for this trajectory.
                this.controller.UpdateResults(trajectoryIdx, actionMediator.GetState(), 1e20f, this.priorControlMean[step], this.priorControlStd[step]);
            }
            this.TrajectoryCompleted[trajectoryIdx] = true;
        }
    }
}
