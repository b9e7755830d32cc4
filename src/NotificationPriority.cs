/// <summary>
/// Notification queues; a higher value is shown first.
/// </summary>
public enum NotificationPriority
{
	Default,
	GameplayTaskDone,
	HardwareInputChange,
	HardwareConnection,
	High,
}
