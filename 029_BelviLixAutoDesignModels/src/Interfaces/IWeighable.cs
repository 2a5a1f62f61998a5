/*
 * An object with a float weight that can be read and set.
 */
namespace BelviLix.AutoDesign.Models.Interfaces
{
    public interface IWeighable
    {
        float Weight { get; set; }
    }
}
