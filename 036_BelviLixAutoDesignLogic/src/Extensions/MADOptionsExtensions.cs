using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Logic.Extensions;

/// <summary>
///  Extensions for the MADOptions object.
/// </summary>
public static class MADOptionsExtensions
{
    /// <summary>
    ///  Extract the specified engine generation from a given options object.
    /// </summary>
    /// <param name="options">
    ///     A given options object (or more specifically a MADOptions object, i.e.
    ///     <code>options.ToMADOptions()</code>).
    /// </param>
    /// <returns>The engine generation as an integer (1 or 2).</returns>
    public static int GetEngineGeneration(this IOptions options)
    {
        // Explicit router flags win over the domain default. For example, a DUCTSIZER domain with
        // USE_ROUTING_ENGINE_GEN_2 yields 2, and without the flag it yields 1.
        int generation = options.RouterFlags.GetEngineGeneration();
        if (generation == -1)
            generation = options.DesignDomain.GetDefaultEngineGeneration();

        return generation;
    }
}
