/// <summary>
/// Visibility state of the master menu. The controller sets Closed, Open and SlideDown; the other
/// spellings name the same states for the callers that use them.
/// </summary>
public enum MasterMenuState
{
	Closed = 0,
	Open = 1,
	SlideDown = 2,

	CLOSED = Closed,
	OPENED = Open,
	CLOSING = SlideDown,

	Invisible = Closed,
	On = Open,
}
