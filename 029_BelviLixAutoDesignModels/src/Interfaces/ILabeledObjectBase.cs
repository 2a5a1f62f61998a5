/*
 * Base of labeled model objects: an identifier and a description.
 */
namespace BelviLix.AutoDesign.Models.Interfaces
{
    public interface ILabeledObjectBase
    {
        string Id { get; }

        string Description { get; }
    }
}
