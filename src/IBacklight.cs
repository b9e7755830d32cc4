/// <summary>
/// Marks a selectable UI element that an input zone can highlight.
/// </summary>
public interface IBacklight
{
}
