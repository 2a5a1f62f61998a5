namespace BelviLix.AutoDesign.Domain.Common.Enums
{
    /// <summary>
    /// What the rotation of a converted polygon is measured from.
    /// </summary>
    public enum AngleReference
    {
        LongestEdge
    }
}
