using BelviLix.Plugins.MagiDefines;

namespace BelviLix.Plugins.Models.Piping
{
    public class Pump : Product
    {
        public override string StatisticsProductClass() => "Pump";
    }

    /// <summary>
    /// A valve, with the actuator that drives it (none for a manual valve).
    /// </summary>
    public class Valve : Product
    {
        public Actuator Actuator { get; set; }

        public override string StatisticsProductClass() => "Valve";

        public override string StatisticsCustomClass() => Actuator == null ? string.Empty : "Actuator " + Actuator.Code;

        public override string GetProductCodeAll() => Actuator == null ? base.GetProductCodeAll() : base.GetProductCodeAll() + ";" + Actuator.Code;
    }

    public class Actuator : Product
    {
        public override string StatisticsProductClass() => "Actuator";
    }

    /// <summary>
    /// The pipework a pump goes into, read from the model: its system and the duty there.
    /// </summary>
    public class PumpPipeworkData
    {
        public EWA_SystemType PumpSystemType { get; set; }

        public string SystemUniqueId { get; set; }

        public string SystemName { get; set; }

        public string PipeHandle { get; set; }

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
