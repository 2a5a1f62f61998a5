namespace RadiatorConnections.UI.Models
{
	/// <summary>
	/// Cell values of the heatmap (per grid cell), their range and the marker values (radiator points).
	/// </summary>
	public class HeatmapParameter
	{
		public BaseGridParameter GridParameter { get; set; }
		public float MinValue { get; set; }
		public float MaxValue { get; set; }
		public float[,] Values { get; set; }
		public float[,] MarkerValues { get; set; }
	}
}
