namespace RadiatorConnections.UI.Models
{
	/// <summary>
	/// The view utilities to draw: base grid (with background and ruler) and heatmap.
	/// </summary>
	public class ViewUtilsParameter
	{
		public BaseGridParameter BaseGrid { get; set; }
		public HeatmapParameter Heatmap { get; set; }
		public bool ShowRuler { get; set; }
	}
}
