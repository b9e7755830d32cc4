/// <summary>
/// Base for environment items that report a size, which each subclass must supply.
/// </summary>
public abstract class SizableEnvironmentItem : EnvironmentItem {
    public abstract float size { get; }
}
