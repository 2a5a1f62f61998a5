/*
 * A three-component double vector, also typed as IDoubleVector to group it with the double
 * vectors.
 */
namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  public interface IDouble3 : IDoubleVector, IVector3<double>
  {
  }
}
