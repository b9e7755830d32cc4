/*
 * Notification tagged with one of a fixed set of kinds; the receiver maps the kind to an icon
 * through SimpleNotificationContainer.
 */
using DALRITRO.Utilities;
using Localization;

public class SimpleNotification : BaseNotification
{
	public enum Type
	{
		Clean,
		Mark,
		Info,
		Achievement,
		BugReport
	}

	public Type type { get { return _type; } }

	private Type _type;

	public SimpleNotification(Type type, LocalizableAdvanced.Data data,
		float duration = kDefaultDuration) : base(data, duration)
	{
		_type = type;
	}
}
