namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Records the samples drawn for the actions of one step.
    /// </summary>
    public interface IActionSampleRecorder
    {
        void RecordSample(int ID, string name, object sampleValue);
        IEnvironmentControlSample[] GetRecordedSamples();
    }
}
