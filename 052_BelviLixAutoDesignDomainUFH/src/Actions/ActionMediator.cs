/*
 * Drives an Environment through one of four sampling schemes, chosen by the control definition's
 * ActionType. The constructor gets a sampler from the factory, keeps it both as the common
 * interface and as its concrete type, and binds the matching apply delegate. Each apply delegate
 * loads the action array into that sampler's translator, lets the environment apply the sampled
 * design for the step, then merges the simulation blocks. The float-array ApplyStep applies a
 * single step without recording and returns the summed cost. ApplyControl resets the environment,
 * replays every step while recording samples, and stores the control, normalized control, samples
 * and cost back on the environment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Services;
using BelviLix.AutoDesign.Engine.Common.Models;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class ActionMediator : IActionMediator
    {
        /// <summary>
        /// Source of ActionType, which fixes the sampler and the apply delegate for the mediator's
        /// whole lifetime.
        /// </summary>
        private ControlDefinition _controlDefinition;
        /// <summary>
        /// Bound once in the constructor to one of the four private Apply methods; both ApplyStep
        /// and ApplyControl call through it.
        /// </summary>
        private Action<Environment, float[], int> _applyAction;
        private Func<Environment, float[]> _getState;

        private ISamplerFactory _samplerFactory;
        private IActionSamplerCommon _sampler;

        /// <summary>
        /// Only the field matching the chosen ActionType is set; the others stay null, and each
        /// Apply method reads only its own field.
        /// </summary>
        private OneSimulationBlocksActionSampler _oneSimBlockSampler;
        private TwoSimulationBlocksOneColdWallActionSampler _twoSimBlockOneColdWallSampler;
        private TwoSimulationBlocksTwoColdWallsActionSampler _twoSimBlockTwoColdWallsSampler;
        private SimulationBlockSpiralActionSampler _simBlockSamplerSpiral;

        private IStateProvider<Environment> _commonStateProvider;
        private EnvironmentCostService _costService;

        public ActionMediator(Environment env, ControlDefinition cd, ISamplerFactory sf)
        {
            _samplerFactory = sf;
            _controlDefinition = cd;
            Environment = env;

            // The cost service is built with the same environment and action type, so costs are
            // read from the state the apply delegates just changed.
            _costService = new EnvironmentCostService(env, _controlDefinition.ActionType);

            if (_controlDefinition.ActionType == ActionType.SampleOneSimulationBlock)
            {
                // The cast needs the factory to return this concrete sampler for this ActionType,
                // otherwise it throws InvalidCastException; the typed field is what the
                // environment's matching Apply method receives.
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
            else if (_controlDefinition.ActionType == ActionType.SampleSimulationBlockSpiral)
            {
                _sampler = _simBlockSamplerSpiral = (SimulationBlockSpiralActionSampler)_samplerFactory.CreateSampler(_controlDefinition);
                _applyAction = ApplySampleSimulationBlockSpiral;
            }

            // The provider is sized by the environment's StateDimension, so GetState arrays have
            // that length.
            _commonStateProvider = new CommonEnvironmentStateProvider(env.StateDimension);
            _getState = GetEnvironmentState;
        }

        //Inherited Properties

        public Environment Environment { get; }
        public IEnvironmentSimulation ExternalSimulation { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        //Implementation of interface

        public float ApplyStep(float[] controlArray, int step)
        {
            // A single step changes the environment, so results stored by an earlier ApplyControl
            // are cleared and no longer describe it.
            if (Environment?.CurrentControl != null)
            {
                Environment.CurrentControl = null;
                Environment.CurrentControlCost = null;
                Environment.CurrentControlNormalized = null;
                Environment.CurrentSamples = null;
            }

            // With no recorder, the sampler base's "?." calls skip recording, so this path
            // collects no samples.
            _sampler.ActionSampleRecorder = null;
            _applyAction(Environment, controlArray, step);

            // Only the third tuple item of each cost component is summed; for example, items of
            // 2.0 and 0.5 give 2.5.
            return _costService.CalculateStateCost(step).Sum(tuple => tuple.Item3);
        }

        public void ApplyStep(IEnumerable<ITrajectoryControl> controls, int step, IEnvironmentSimulation envSimu)
        {
            throw new NotImplementedException();
        }

        public void ApplyStep(ITrajectoryControl control, int step)
        {
            throw new NotImplementedException();
        }

        public void ApplyStep(IEnumerable<ITrajectoryControl> controls, int step)
        {
            throw new NotImplementedException();
        }

        public IEnvironmentControlCost ApplyControl(IEnvironmentControl control)
        {
            var envControlCost = new EnvironmentControlCost();

            var normalizedControls = new List<float[]>();
            var sampleList = new List<IEnvironmentControlSample[]>();
            // Steps change the environment cumulatively, so every replay starts from the reset
            // state.
            Environment.Reset();

            for (int step = 0; step < control.Steps; step++)
            {
                // A new recorder per step keeps each step's samples in their own array in
                // sampleList.
                _sampler.ActionSampleRecorder = new ActionSampleRecorder();

                // The step's control values are passed in the order GetControlStepValues yields
                // them.
                _applyAction(Environment, control.GetControlStepValues(step).Select(cv => cv.Value).ToArray(), step);

                sampleList.Add(_sampler.ActionSampleRecorder.GetRecordedSamples());
                // The translator still holds the actions set during this step, so this reads the
                // normalized form of those same values.
                normalizedControls.Add(_sampler.Translator.TranslateAllActions());

                var stateCost = _costService.CalculateStateCost(step);
                // Each tuple becomes a CostComponent: Item1 formatted with "G" as the name, and
                // Item2 and Item3 passed through.
                var stateCostSum = new EnvironmentStateCost(step, stateCost.Select(c => new CostComponent(c.Item1.ToString("G"), c.Item2, c.Item3)).Cast<ICostComponent>().ToList());
                envControlCost.PushStateCost(step, stateCostSum);
            }

            Environment.CurrentSamples = new EnvironmentSamples(sampleList);
            // The environment stores a clone, not the caller's instance.
            Environment.CurrentControl = (IEnvironmentControl)control.Clone();
            Environment.CurrentControlNormalized = new EnvironmentControl(control.Definition, normalizedControls);
            Environment.CurrentControlCost = envControlCost;

            return envControlCost;
        }

        public float[] GetState()
        {
            return _getState(Environment);
        }

        public float GetControlCost()
        {
            return 0.0f;
        }

        private void ApplySampleSimulationBlockSpiral(Environment env, float[] actionArray, int step)
        {
            _simBlockSamplerSpiral.Translator.SetActions(actionArray);
            env.ApplySampleSimulationBlockSpiral(_simBlockSamplerSpiral, step);
            // Merging runs after every step, so cost and state are read from the merged blocks.
            env.MergeAllSimulationBlocks();
        }

        private void ApplySampleOneSimulationBlock(Environment env, float[] actionArray, int step)
        {
            _oneSimBlockSampler.Translator.SetActions(actionArray);
            env.ApplySampleOneSimulationBlock(_oneSimBlockSampler, step);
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

        private float[] GetEnvironmentState(Environment env) => _commonStateProvider.GetEnvironmentState(env);
    }
}
