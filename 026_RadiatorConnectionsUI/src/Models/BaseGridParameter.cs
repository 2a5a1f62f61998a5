using SyveRia.Models.Geometry;

namespace RadiatorConnections.UI.Models
{
	/// <summary>
	/// The routing grid in the world: its left bottom corner, its size and its cell size.
	/// </summary>
	public class BaseGridParameter
	{
		public double CellSize { get; set; }
		public Point3<double> GridWorldPosition { get; set; }
		public Point3<double> GridDimensions { get; set; }
	}
}
