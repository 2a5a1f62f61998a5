/*
 * ITaskOptions whose RecordHistory flag is fixed at construction.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Domain.UFH;

internal class UFHTaskOptions : ITaskOptions
{
    /// <summary>
    /// Omitting the argument yields RecordHistory true.
    /// </summary>
    public UFHTaskOptions(bool recordHistory = true)
    {
        RecordHistory = recordHistory;
    }

    public bool RecordHistory { get; }
}
