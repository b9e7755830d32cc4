using UnityEngine;

/// <summary>
/// A surface piece made of one ground sprite; the next piece starts where the sprite ends.
/// </summary>
public abstract class BaseSimpleSurfaceSlice<T> : BaseSurfaceSlice<T>
	where T : BaseSimpleSurfaceSlice<T>
{
	[SerializeField]
	protected SpriteRenderer _groundSprite;

	public override float offset
	{
		get { return GetWidth(); }
	}

	/// <summary>
	/// Read from the sprite and the world scale, so it works on a prefab that was never spawned.
	/// </summary>
	protected float GetWidth()
	{
		return _groundSprite.sprite.bounds.size.x * _groundSprite.transform.lossyScale.x;
	}
}
