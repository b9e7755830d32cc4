/// <summary>
/// UsualBackTree registered as hideable. It recycles itself when it is not pooled and its x exceeds
/// fromMoment + 0.5, for example at x 10.6 against fromMoment 10.
/// </summary>
public class HideableUsualBackTree : UsualBackTree, IHideableEnvironmentItem
{
    private const float kHideOffset = 0.5f;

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
