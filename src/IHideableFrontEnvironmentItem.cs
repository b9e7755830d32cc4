/// <summary>
/// Foreground environment item registered with HideableHelper so it can be hidden from a moment on.
/// </summary>
public interface IHideableFrontEnvironmentItem : IHideableItem
{
}
