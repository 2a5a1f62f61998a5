namespace BelviLix.AutoDesign.Common.Interfaces.Models
{
    /// <summary>
    /// Reference to a domain extension assembly, as read from its manifest.
    /// </summary>
    public interface IDomainExtensionReference
    {
        string Id { get; set; }
        string Location { get; set; }
        string FeatureKey { get; set; }
    }
}
