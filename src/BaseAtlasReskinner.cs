/// <summary>
/// Untyped handle through which ReskinManager forces reskins and restores pixels on teardown.
/// </summary>
public abstract class BaseAtlasReskinner
{
	public abstract void Reskin(bool force = false);
	public abstract void OnDestroy();
}
