namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    /// <summary>
    /// Wraps a trained network that maps a feature vector to the next state.
    /// </summary>
    public interface IMPCPredictionService
    {
        /// <summary>
        /// Returns the next state of the network.
        /// </summary>
        float[] GetPrediction(float[] features);

        /// <summary>
        /// Loads the corresponding models for the wrapped network.
        /// </summary>
        bool LoadModel();
    }
}
