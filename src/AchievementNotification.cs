/*
 * Notification carrying an achievement name, which BaseNotificationReceiver uses to look up its
 * icon sprite.
 */
using DALRITRO.Utilities;
using Localization;

public class AchievementNotification : BaseNotification
{
	private AchievementName _name;

	public AchievementName name { get { return _name; } }

	public AchievementNotification(AchievementName name, LocalizableAdvanced.Data data,
		float duration = 2f) : base(data, duration)
	{
		_name = name;
	}
}
