namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  /// <summary>
  /// A two-dimensional vector with X and Y.
  /// </summary>
  public interface IVector2<T>
  {
    T X { get; set; }

    T Y { get; set; }
  }
}
