/*
 * Reads the simulator's current environment from its environment mediator and exposes that
 * environment's id and feature vector.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Extensions;

/// <summary>
/// Shortcuts to the simulator's current environment.
/// </summary>
public static class SimulatorExtensions
{
    public static IEnvironment GetEnvironment(this ISimulator simulator)
    {
        return simulator.EnvironmentMediator.CurrentEnvironment;
    }

    public static string GetCurrentEnvironmentId(this ISimulator simulator)
    {
        // A missing current environment gives null here rather than throwing; the feature shortcut
        // below does the same.
        return simulator.GetEnvironment()?.Id;
    }

    public static float[] GetCurrentEnvironmentFeature(this ISimulator simulator)
    {
        return simulator.GetEnvironment()?.GetFeature();
    }
}
