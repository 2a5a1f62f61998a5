/*
 * Holds the two picked wall points. Thickness truncates their distance, so 199.8 becomes 199, and
 * Direction is the unit vector from start to end. Only the two-point constructor marks a selection
 * valid.
 */
using Autodesk.AutoCAD.Geometry;

namespace DalneNex.Connect.AutoCAD.Brinebex.Input;

public class WallSelection
{
	public WallSelection() => IsValid = false;

	public static WallSelection Cancelled => new WallSelection { IsCancelled = true };

	public WallSelection(Point3d startPoint, Point3d endPoint)
	{
		StartPoint = startPoint;
		EndPoint = endPoint;
		IsValid = true;
	}

	public Point3d StartPoint { get; set; }

	public Point3d EndPoint { get; set; }

	public int Thickness => (int)StartPoint.DistanceTo(EndPoint);

	public Vector3d Direction => (EndPoint - StartPoint).GetNormal();

	public bool IsValid { get; internal set; }

	public bool IsCancelled { get; internal set; }
}
