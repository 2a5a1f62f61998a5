/*
 * Classifies a float feature vector with a named classifier, returning index and confidence.
 */
namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    public interface IMLClassifierService
    {
        (int argMaxVal, float classificationConfidence) GetClassification(float[] features, string classifierName);
    }
}
