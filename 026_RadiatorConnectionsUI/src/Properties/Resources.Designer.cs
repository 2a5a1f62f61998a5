namespace RadiatorConnections.UI.Properties
{
	/// <summary>
	/// The module's texts (Resources.resx).
	/// </summary>
	internal static class Resources
	{
		private static readonly System.Resources.ResourceManager resourceManager =
			new System.Resources.ResourceManager("RadiatorConnections.UI.Properties.Resources", typeof(Resources).Assembly);

		internal static System.Globalization.CultureInfo Culture { get; set; }

		internal static string ViewCube3DUp => resourceManager.GetString("ViewCube3DUp", Culture);
		internal static string ViewCube3DDown => resourceManager.GetString("ViewCube3DDown", Culture);
		internal static string ViewCube3DFront => resourceManager.GetString("ViewCube3DFront", Culture);
		internal static string ViewCube3DBack => resourceManager.GetString("ViewCube3DBack", Culture);
		internal static string ViewCube3DLeft => resourceManager.GetString("ViewCube3DLeft", Culture);
		internal static string ViewCube3DRight => resourceManager.GetString("ViewCube3DRight", Culture);
	}
}
