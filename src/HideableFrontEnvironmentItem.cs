/// <summary>
/// Front item registered with both hideable helpers. It pushes itself back to its pool once its x
/// passes fromMoment + 1, for example at x 11.2 with fromMoment 10.
/// </summary>
public class HideableFrontEnvironmentItem : FrontEnvironmentItem, IHideableEnvironmentItem, IHideableFrontEnvironmentItem
{
    private const float kHideOffset = 1f;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        HideableHelper<IHideableEnvironmentItem>.Register(this);
        HideableHelper<IHideableFrontEnvironmentItem>.Register(this);
    }

    public void Hide(float fromMoment)
    {
        if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
        {
            PushToPool();
        }
    }
}
