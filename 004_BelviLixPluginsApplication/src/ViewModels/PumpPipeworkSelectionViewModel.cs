using BelviLix.Plugins.Models.Piping;

namespace BelviLix.Plugins.Application.ViewModels
{
    /// <summary>
    /// The pump duty the user confirms for the pipework read from the model: flow and head, and the system.
    /// </summary>
    public class PumpPipeworkSelectionViewModel
    {
        public PumpPipeworkSelectionViewModel(PumpPipeworkData pipeworkData)
        {
            PipeworkData = pipeworkData;
            FlowRate = pipeworkData?.FlowRate ?? 0d;
            Head = pipeworkData?.Head ?? 0d;
        }

        public PumpPipeworkData PipeworkData { get; }

        public string SystemName => PipeworkData?.SystemName;

        /// <summary>
        /// Flow in l/s.
        /// </summary>
        public double FlowRate { get; set; }

        /// <summary>
        /// Pump head in kPa.
        /// </summary>
        public double Head { get; set; }
    }
}
