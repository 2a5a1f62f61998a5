namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    /// <summary>
    /// Returns the class index together with its confidence for the named classifier.
    /// </summary>
    public interface IMLClassifierService
    {
        (int, float) GetClassification(float[] features, string classifierName);
    }
}
