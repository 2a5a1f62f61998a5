/*
 * Joins the indexed int vector with the X/Y view, since IVector2 alone has no indexer.
 */
namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  public interface IInt2 : IIntVector, IVector2<int>
  {
  }
}
