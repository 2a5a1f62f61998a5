/*
 * Carries only a classification string for indexing all variant features.
 */
namespace DalneNex.Common.Messaging.VariantFeature
{
    public class IndexAllVariantFeaturesMessage
    {
        public string Classification { get; set; }
    }
}
