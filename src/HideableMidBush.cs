/// <summary>
/// MidBush registered as hideable. It recycles itself when it is not pooled and its x exceeds
/// fromMoment + 0.1, for example at x 10.2 with fromMoment 10.
/// </summary>
public class HideableMidBush : MidBush, IHideableEnvironmentItem
{
    private const float kHideOffset = 0.1f;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        HideableHelper<IHideableEnvironmentItem>.Register(this);
    }

    public void Hide(float fromMoment)
    {
        if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
        {
            Recycle();
        }
    }
}
