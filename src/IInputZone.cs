/// <summary>
/// A zone that is told when the pointer enters or leaves one of its backlights, by backlight id.
/// </summary>
public interface IInputZone
{
	void OnPointerEnter(int backlightID);

	void OnPointerExit(int backlightID);
}
