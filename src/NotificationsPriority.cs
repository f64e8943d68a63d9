/// <summary>
/// Order in which queued client notifications are handed out: every Normal one goes before any
/// Low one.
/// </summary>
public enum NotificationsPriority
{
	Normal,
	Low
}
