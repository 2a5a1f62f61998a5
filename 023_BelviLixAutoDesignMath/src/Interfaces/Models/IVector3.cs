namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  /// <summary>
  /// A three-dimensional vector with X, Y and Z.
  /// </summary>
  public interface IVector3<T> : IVector<T>
  {
    T X { get; set; }

    T Y { get; set; }

    T Z { get; set; }
  }
}
