/*
 * A three-component int vector, also typed as IIntVector to group it with the int vectors.
 */
namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  public interface IInt3 : IIntVector, IVector3<int>
  {
  }
}
