/*
 * Maps four grid directions to unit Vector3 offsets through one lazily built shared instance, for
 * a direction or its opposite.
 */
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Math.Models;

// ReSharper disable once CheckNamespace
namespace BelviLix.AutoDesign.Domain.UFH.Services;

public class VectorDirectionsService
{
  private Dictionary<Direction, Vector3> vectorDirections;

  private static VectorDirectionsService? theDefault;
  public static VectorDirectionsService Default 
  {
    get
    {
      if (theDefault == null)
      {
        // Built on first access and reused afterwards; the direction table is filled here because
        // the field has no other initializer.
        theDefault = new VectorDirectionsService {vectorDirections = GetDefaultVectorDirections()};
      }

      return theDefault;
    }
  }

  private static Dictionary<Direction, Vector3> GetDefaultVectorDirections()
  {
    // Up is negative Y, so Y grows downward: Down maps to (0,1,0).
    var up = new Vector3(0, -1, 0);
    var right = new Vector3(1, 0, 0);
    var down = new Vector3(0, 1, 0);
    var left = new Vector3(-1, 0, 0);

    return new Dictionary<Direction, Vector3>
    {
      {Direction.Up, up},
      {Direction.Right, right},
      {Direction.Down, down},
      {Direction.Left, left},
    };
  }

  public Vector3 VectorByDirection(Direction dir)
  {
    // A direction other than the four keys makes the indexer throw KeyNotFoundException.
    return vectorDirections[dir];
  }

  public Vector3 VectorByOppositeDirection(Direction dir)
  {
    return vectorDirections[dir.ToOppositeDirection()];
  }

}
