namespace RadiatorConnections.UI.Enums
{
	public enum NotifyLevel
	{
		Info,
		Warning,
		Error
	}
}
