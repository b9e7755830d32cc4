/// <summary>
/// An item that can be taken away from a moment on, e.g. when the scenery changes.
/// </summary>
public interface IHideableItem
{
	void Hide(float fromMoment);
}
