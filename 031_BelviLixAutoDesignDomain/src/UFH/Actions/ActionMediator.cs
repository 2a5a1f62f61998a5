/*
 * Connects one environment to an action sampler and an apply routine, both chosen once in the
 * constructor from the control definition's ActionType. ApplyStep pushes one raw action vector
 * into the environment and returns that step's total cost. ApplyControl resets the environment and
 * replays a whole control step by step, recording samples, normalized actions and per-step cost
 * components. After the replay it stores those results on the environment. State vectors come from
 * a common state provider sized by the environment's StateDimension.
 */
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Services;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class ActionMediator : IActionMediator
    {
        private ControlDefinition _controlDefinition;
        /// <summary>
        /// Bound to one of the private Apply methods below. It receives the environment, the raw
        /// action values and the step index.
        /// </summary>
        private Action<Environment, float[], int> _applyAction;
        private Func<Environment, float[]> _getState;
        private ISamplerFactory _samplerFactory;
        /// <summary>
        /// Common handle to whichever typed sampler was created. ApplyStep and ApplyControl use it
        /// for the recorder and translator, while each Apply method uses its own typed field.
        /// </summary>
        private IActionSamplerCommon _sampler;
        /// <summary>
        /// Shared by SampleSimulationBlock, SampleSimulationBlockDynamic and SelectionSpace, which
        /// differ only in the Apply method bound to _applyAction.
        /// </summary>
        private SimulationBlocksActionSampler _simBlockSampler;
        private OneSimulationBlocksActionSampler _oneSimBlockSampler;
        private TwoSimulationBlocksOneColdWallActionSampler _twoSimBlockOneColdWallSampler;
        private TwoSimulationBlocksTwoColdWallsActionSampler _twoSimBlockTwoColdWallsSampler;
        private SplitLineActionSampler _splitLineSampler;
        private CompleteSplitLinesActionSampler _completeSplitLinesSampler;
        private IStateProvider<Environment> _commonStateProvider;
        private EnvironmentCostService _costService;

        public ActionMediator(Environment env, ControlDefinition cd, ISamplerFactory sf)
        {
            _samplerFactory = sf;
            _controlDefinition = cd;
            Environment = env;
            // The cost service gets the same action type, so CalculateStateCost reports costs for
            // this mode of sampling.
            _costService = new EnvironmentCostService(env, _controlDefinition.ActionType);

            // Only the eight ActionType values handled here set _sampler and _applyAction. Any
            // other value leaves both null, and ApplyStep or ApplyControl would then fail on first
            // use.
            if (_controlDefinition.ActionType == ActionType.SampleOneSimulationBlock)
            {
                _sampler = _oneSimBlockSampler = (OneSimulationBlocksActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplySampleOneSimulationBlock;
            }
            else if (_controlDefinition.ActionType == ActionType.SampleTwoSimulationBlockOneColdWall)
            {
                 _sampler = _twoSimBlockOneColdWallSampler = (TwoSimulationBlocksOneColdWallActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplySampleTwoSimulationBlockOneColdWall;
            }
            else if (_controlDefinition.ActionType == ActionType.SampleTwoSimulationBlockTwoColdWalls)
            {
                 _sampler = _twoSimBlockTwoColdWallsSampler = (TwoSimulationBlocksTwoColdWallsActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplySampleTwoSimulationBlockTwoColdWalls;
            }
            else if (_controlDefinition.ActionType == ActionType.SampleSimulationBlock)
            {
                _sampler = _simBlockSampler = (SimulationBlocksActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplySimulationBlocksAction;
            }
            else if (_controlDefinition.ActionType == ActionType.SampleSimulationBlockDynamic)
            {
                _sampler = _simBlockSampler = (SimulationBlocksActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplySimulationBlocksDynamicAction;
            }
            else if (_controlDefinition.ActionType == ActionType.SampleSplitLine)
            {
                _sampler = _splitLineSampler = (SplitLineActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplySplitLineAction;
            }
            else if (_controlDefinition.ActionType == ActionType.SampleCompleteSplitLines)
            {
                _sampler = _completeSplitLinesSampler = (CompleteSplitLinesActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplyCompleteSplitLinesAction;
            }
            else if (_controlDefinition.ActionType == ActionType.SelectionSpace)
            {
                _sampler = _simBlockSampler = (SimulationBlocksActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplySelectionSpace;
            }

            _commonStateProvider = new CommonEnvironmentStateProvider(env.StateDimension);
            _getState = GetEnvironmentState;
        }

        public Environment Environment { get; }

        public float ApplyStep(float[] controlArray, int step)
        {
            // Once a single step is applied, any control, cost and samples stored by an earlier
            // ApplyControl no longer describe the environment, so they are cleared together.
            if (Environment?.CurrentControl != null)
            {
                // reset samples as new samples are being set
                Environment.CurrentControl = null;
                Environment.CurrentControlCost = null;
                Environment.CurrentControlNormalized = null;
                Environment.CurrentSamples = null;
            }
            // With a null recorder the sampler's null-conditional RecordSample calls record
            // nothing, so stepwise use collects no samples.
            _sampler.ActionSampleRecorder = null;
            // The environment is not reset here, so callers are expected to pass steps in order
            // from a state they prepared.
            _applyAction(Environment, controlArray, step);
            // Item3 of each cost tuple is summed, and the same field becomes the third
            // CostComponent argument in ApplyControl.
            return _costService.CalculateStateCost(step).Sum(t => t.Item3);
        }

        public IEnvironmentControlCost ApplyControl(IEnvironmentControl control)
        {
            EnvironmentControlCost envControlCost = new EnvironmentControlCost();
            List<float[]> normalValues = new List<float[]>();
            List<IEnvironmentControlSample[]> controlSampleArray = new List<IEnvironmentControlSample[]>();

            // Each full control is evaluated from the reset state, so repeated calls with the same
            // control see the same starting point.
            Environment.Reset();
            for (int i = 0; i < control.Steps; i++)
            {
                // A fresh recorder per step keeps each step's samples apart. They are read right
                // after the apply, before the next iteration replaces the recorder.
                _sampler.ActionSampleRecorder = new ActionSampleRecorder();
                _applyAction(Environment, control.GetControlStepValues(i)
                    .Select(cv => cv.Value).ToArray(), i);
                controlSampleArray.Add(_sampler.ActionSampleRecorder.GetRecordedSamples());
                // Read after the Apply method has called SetActions, so it holds the translator's
                // view of this step's actions.
                normalValues.Add(_sampler.Translator.TranslateAllActions());

                var stateCosts = _costService.CalculateStateCost(i);
                EnvironmentStateCost stateCost =
                    new EnvironmentStateCost(
                        i,
                        stateCosts
                        .Select(
                            c => new CostComponent(c.Item1.ToString("G"), c.Item2, c.Item3))
                        .Cast<ICostComponent>()
                        .ToList()
                    );
                envControlCost.PushStateCost(i, stateCost);
            }

            Environment.CurrentSamples = new EnvironmentSamples(controlSampleArray);
            // Stored as a clone so later changes to the caller's control object do not alter what
            // the environment holds.
            Environment.CurrentControl = (IEnvironmentControl)control.Clone();
            Environment.CurrentControlNormalized = new EnvironmentControl(control.Definition, normalValues);
            Environment.CurrentControlCost = envControlCost;

            return envControlCost;
        }

        public float[] GetState()
        {
            return _getState(Environment);
        }

        public float GetControlCost()
        {
            // Always returns zero. Costs are produced by ApplyStep and ApplyControl instead.
            return 0;
        }

        private void ApplySimulationBlocksAction(Environment env, float[] actionArray, int step)
        {
            _simBlockSampler.Translator.SetActions(actionArray);

            env.SampleAction(_simBlockSampler, step);

            // Blocks are merged only after the last control step (index MaxControlSteps - 1). When
            // driven through ApplyStep, the merge happens only if the caller reaches that index.
            if (step == env.MaxControlSteps - 1)
            {
                env.MergeAllSimulationBlocks();
            }
        }

        private void ApplySelectionSpace(Environment env, float[] actionArray, int step)
        {
            _simBlockSampler.Translator.SetActions(actionArray);

            env.ApplySelectionSpace(_simBlockSampler, step);

            if (step == env.MaxControlSteps - 1)
            {
                env.MergeAllSimulationBlocks();
            }
        }

        private void ApplySampleOneSimulationBlock(Environment env, float[] actionArray, int step)
        {
            _oneSimBlockSampler.Translator.SetActions(actionArray);

            env.ApplySampleOneSimulationBlock(_oneSimBlockSampler, step);
            // Unlike the step-gated modes, this mode merges after every step.
            env.MergeAllSimulationBlocks();
        }

        private void ApplySampleTwoSimulationBlockOneColdWall(Environment env, float[] actionArray, int step)
        {
            _twoSimBlockOneColdWallSampler.Translator.SetActions(actionArray);

            env.ApplySampleTwoSimulationBlockOneColdWall(_twoSimBlockOneColdWallSampler, step);
            env.MergeAllSimulationBlocks();
        }

        private void ApplySampleTwoSimulationBlockTwoColdWalls(Environment env, float[] actionArray, int step)
        {
            _twoSimBlockTwoColdWallsSampler.Translator.SetActions(actionArray);

            env.ApplySampleTwoSimulationBlockTwoColdWalls(_twoSimBlockTwoColdWallsSampler, step);
            env.MergeAllSimulationBlocks();
        }

        private void ApplySimulationBlocksDynamicAction(Environment env, float[] actionArray, int step)
        {
            _simBlockSampler.Translator.SetActions(actionArray);

            env.SampleAction(_simBlockSampler, step);

            if (step == env.MaxControlSteps - 1)
            {
                env.MergeAllSimulationBlocks();
            }
        }

        private void ApplySplitLineAction(Environment env, float[] actionArray, int step)
        {
            _splitLineSampler.Translator.SetActions(actionArray);

            env.SampleAction(_splitLineSampler, step);

            if (step == env.MaxControlSteps - 1)
            {
                env.MergeAllSimulationBlocks();
            }
        }

        private void ApplyCompleteSplitLinesAction(Environment env, float[] actionArray, int step)
        {
            _completeSplitLinesSampler.Translator.SetActions(actionArray);

            env.SampleAction(_completeSplitLinesSampler, step);

            // Merges after every step, unlike ApplySplitLineAction, which merges only at the last
            // step.
            env.MergeAllSimulationBlocks();
        }

        private float[] GetEnvironmentState(Environment env)
        {
            return _commonStateProvider.GetEnvironmentState(env);
        }
    }
}
