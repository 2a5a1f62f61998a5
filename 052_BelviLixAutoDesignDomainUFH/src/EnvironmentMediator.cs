/*
 * Holds the environments built from object collections, tracks which one is active, and keeps a
 * changed flag and per-environment solver history. SetEnvironmentObjects rebuilds the whole list
 * and activates index 0, and ActivateEnvironmentByObjectId later switches to the environment that
 * owns a given object. Activations, resets and direct SetEnvironmentChanged(true) calls raise the
 * shared flag, which IsEnvironmentChanged reports until ResetEnvironmentChanged lowers it. History
 * reads, resets and additions are keyed by the current environment's Id, so they follow whichever
 * environment is active.
 */
using BelviLix.AutoDesign.Domain.Common.Services;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH;

/// <summary>
/// Class which does the bridge between different environments and the shared file commands.
/// </summary>
public class EnvironmentMediator : EnvironmentMediatorBase<Environment> {
    /// <summary>
    /// Positions in this list are what SelectedEnvironmentIndex refers to; SetEnvironmentObjects
    /// refills it in input order.
    /// </summary>
    private readonly List<Environment> environments = [];

    public SimulationHistory EnvironmentHistory { get; } = new();

    private int SelectedEnvironmentIndex;
    private bool flagEnvChanged;

    /// <summary>
    /// Returns list of all and only Environment objects saved in simulator.
    /// </summary>
    /// <returns>List of environments</returns>

    public override List<IEnvironment> GetListOfEnvironments() {
        return environments.Cast<IEnvironment>().ToList();
    }

    /// <summary>
    /// Returns list of environment history objects from current environment (active in simulator).
    /// </summary>
    public override List<IMPCSolverResult> GetCurrentEnvironmentHistory() {
        return EnvironmentHistory.FindHistoryRecordsByEnvironmentId(CurrentEnvironment.Id);
    }

    public override bool IsEnvironmentDrawn() {
        return false;
    }

    public override bool IsEnvironmentChanged() {
        return flagEnvChanged;
    }

    public override void ResetCurrentEnvironmentHistory() {
        EnvironmentHistory.ResetHistoryRecordsByEnvId(CurrentEnvironment.Id);
    }

    public override void ResetEnvironmentChanged() {
        SetEnvironmentChanged(false);
    }

    public override void SetEnvironmentIsDrawn(bool state) {
    }

    /// <summary>
    /// Call to reset environment to default state. It sets:
    /// <br>-changed flag to true</br>
    /// <br>-current control to null</br>
    /// <br>-current control cost to null</br>
    /// <br>-current control normalized to null</br>
    /// <br>-current (obstacle) samples to null</br>
    /// </summary>
    public override void ResetEnvironment() {
        SetEnvironmentChanged(true);
        CurrentEnvironment.CurrentControl = null;
        CurrentEnvironment.CurrentControlCost = null;
        CurrentEnvironment.CurrentControlNormalized = null;
        CurrentEnvironment.CurrentSamples = null;
    }

    public override void ActivateEnvironmentByObjectId(int objectID) {
        // Scans in list order and stops at the first environment holding the object. If that one
        // is already selected, the loop breaks without raising the changed flag; otherwise it is
        // activated. An object found nowhere leaves the selection untouched.
        for (int i = 0; i < environments.Count; i++) {
            if (environments[i].GetSimulationObject(objectID) == null) {
                continue;
            }

            if (SelectedEnvironmentIndex == i) {
                break;
            }

            SetActiveEnvironment(i);
            return;
        }
    }

    public override void ApplyHistoryAttachment(object attachment) {
        throw new NotSupportedException();
    }

    public override bool AttachCurrentResultToHistory(int historyOredrNmb) {
        throw new NotSupportedException();
    }

    public override void AddHistoryForCurrent(string method) {
        // The record is stored under the same Id that GetCurrentEnvironmentHistory and
        // ResetCurrentEnvironmentHistory look up.
        EnvironmentHistory.AddRecord(CurrentEnvironment.Id, method, CurrentEnvironment);
    }

    protected override void Clear() {
        base.Clear();
        environments.Clear();
    }

    /// <summary>
    /// Each collection yields a new environment that gets its room first and then its obstacles,
    /// each added with that room's DistanceFromWall. The first environment becomes active, so the
    /// list needs at least one entry or environments[0] throws.
    /// </summary>
    internal void SetEnvironmentObjects(List<EnvironmentObjectCollection> listEnvObjectCollections) {
        Clear();
        foreach (var eoc in listEnvObjectCollections) {
            var nEnv = new Environment(eoc.EnvironmentId);
            nEnv.SetRoom(eoc.Room);
            if (eoc?.Obstacles?.Any() == true) {
                eoc.Obstacles.ForEach(obs => {                    
                    nEnv.AddObstacle(obs, eoc.Room.DistanceFromWall);
                });
            }

            environments.Add(nEnv);
        }

        SetActiveEnvironment(0);
    }

    /// <summary>
    /// Writes every environment's room, not just the current one; the spacings are narrowed to
    /// float, and the wall distance goes through ApplyMargin.
    /// </summary>
    internal void SetSpacingForEnvironments(double fillSpacing, double coldAreaWidth,
        double denserPatternSegmentSpacing, double wallDistance, double minimumSegmentLength, bool safeAngleMode) {
        environments.ForEach(env => {
            var space = env.GetRoom();
            space.TargetFillSpacing = (float)fillSpacing;
            space.TargetDenserFillSpacing = (float)denserPatternSegmentSpacing;
            space.ColdAreaSize = (float)coldAreaWidth;
            space.ApplyMargin(wallDistance);
            space.minimumSegmentLength = minimumSegmentLength;
            space.revitAnglesMode = safeAngleMode;
        });
    }

    internal void SetEnvironmentChanged(bool state) {
        flagEnvChanged = state;
    }

    /// <summary>
    /// The stored index is what ActivateEnvironmentByObjectId compares against to skip reselecting
    /// the same environment.
    /// </summary>
    private void SetActiveEnvironment(int index) {
        CurrentEnvironment = environments[index];
        SetEnvironmentChanged(true);
        SelectedEnvironmentIndex = index;
    }
}
