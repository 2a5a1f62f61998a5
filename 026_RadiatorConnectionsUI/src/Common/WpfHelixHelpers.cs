using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using MathNet.Spatial.Euclidean;
using Point3D = System.Windows.Media.Media3D.Point3D;

namespace RadiatorConnections.UI.Common
{
	/// <summary>
	/// Mesh helpers for the 3D models.
	/// </summary>
	public static class WpfHelixHelpers
	{
		/// <summary>
		/// Axis-aligned box of the given size around the center.
		/// </summary>
		public static MeshGeometry3D CreateBox3DByCenter(Point3D center, Point3D size) =>
			CreateBox3D(new Point3D(center.X - size.X / 2, center.Y - size.Y / 2, center.Z - size.Z / 2), size);

		/// <summary>
		/// Axis-aligned box of the given size from its minimum corner.
		/// </summary>
		public static MeshGeometry3D CreateBox3D(Point3D corner, Point3D size)
		{
			var outline = new List<Point2D>
			{
				new Point2D(corner.X, corner.Y),
				new Point2D(corner.X + size.X, corner.Y),
				new Point2D(corner.X + size.X, corner.Y + size.Y),
				new Point2D(corner.X, corner.Y + size.Y),
				new Point2D(corner.X, corner.Y),
			};
			return CreateExtrudedPolygon(outline, corner.Z, corner.Z + size.Z);
		}

		/// <summary>
		/// Prism of a closed outline (last vertex = first) from loZ to hiZ: a side quad per edge, and the bottom and top
		/// as triangle fans from the first vertex (exact for convex outlines).
		/// </summary>
		public static MeshGeometry3D CreateExtrudedPolygon(List<Point2D> closedOutline, double loZ, double hiZ)
		{
			var mesh = new MeshGeometry3D();
			var ring = closedOutline.Take(closedOutline.Count - 1).ToList();
			int n = ring.Count;
			foreach (var v in ring)
			{
				mesh.Positions.Add(new Point3D(v.X, v.Y, loZ));
			}
			foreach (var v in ring)
			{
				mesh.Positions.Add(new Point3D(v.X, v.Y, hiZ));
			}
			for (int i = 0; i < n; i++)
			{
				int j = (i + 1) % n;
				foreach (int k in new[] { i, j, n + j, i, n + j, n + i })
				{
					mesh.TriangleIndices.Add(k);
				}
			}
			for (int i = 1; i + 1 < n; i++)
			{
				foreach (int k in new[] { 0, i + 1, i, n, n + i, n + i + 1 })
				{
					mesh.TriangleIndices.Add(k);
				}
			}
			return mesh;
		}
	}
}
