/*
 * A marker for vectors with int components; it adds nothing to IVector<int>.
 */
namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  public interface IIntVector : IVector<int>
  {
  }
}
