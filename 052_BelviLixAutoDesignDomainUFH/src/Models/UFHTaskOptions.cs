/*
 * Task options that hold only whether history is recorded.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    internal class UFHTaskOptions : ITaskOptions
    {
        /// <summary>
        /// Recording is on unless false is passed, and the value cannot change afterwards.
        /// </summary>
        public UFHTaskOptions(bool recordHistory = true)
        {
            RecordHistory = recordHistory;
        }

        public bool RecordHistory { get; }
    }
}
