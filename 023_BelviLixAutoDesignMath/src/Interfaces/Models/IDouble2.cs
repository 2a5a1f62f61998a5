/*
 * Joins the indexed double vector with the X/Y view, since IVector2 alone has no indexer.
 */
namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  public interface IDouble2 : IDoubleVector, IVector2<double>
  {
  }
}
