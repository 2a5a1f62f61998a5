/*
 * A marker for vectors with double components; it adds nothing to IVector<double>.
 */
namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  public interface IDoubleVector : IVector<double>
  {
  }
}
