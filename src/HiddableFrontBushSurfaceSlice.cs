/// <summary>
/// Front bush that registers as hideable on instantiate. Hide pools it when its x lies more than
/// 0.1 beyond the given moment, and pushing it disables all three renderers.
/// </summary>
public class HiddableFrontBushSurfaceSlice : FrontBushSurfaceSlice, IHideableEnvironmentItem
{
	const float kHideOffset = 0.1f;


	public override void OnInstantiate()
	{
		base.OnInstantiate();
		HideableHelper<IHideableEnvironmentItem>.Register(this);
	}

	public void Hide(float fromMoment)
	{
		if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
			PushToPool();
	}


	public override void OnPush()
	{
		base.OnPush();
		_primary.enabled = false;
		_secondary.enabled = false;
		_ball.enabled = false;
	}
}
