/*
 * Base of both notification kinds: localized text data plus how long a receiver holds it on
 * screen, two seconds by default.
 */
using Localization;

public abstract class BaseNotification
{
	public const float kDefaultDuration = 2f;

	private LocalizableAdvanced.Data _data;
	private float _duration;

	public LocalizableAdvanced.Data data { get { return _data; } }
	public float duration { get { return _duration; } }

	protected BaseNotification(LocalizableAdvanced.Data data, float duration = kDefaultDuration)
	{
		_data = data;
		_duration = duration;
	}
}
