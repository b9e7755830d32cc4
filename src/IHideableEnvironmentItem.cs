/// <summary>
/// Environment item registered with HideableHelper so it can be hidden from a moment on.
/// </summary>
public interface IHideableEnvironmentItem : IHideableItem
{
}
