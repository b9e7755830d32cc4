using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// A pooled piece of scenery laid along a path by a chunked surface generator: it is placed at a
/// sampled path point and tells how far along the next piece goes.
/// </summary>
public abstract class BaseSurfaceSlice<T> : Poolable<T>
	where T : BaseSurfaceSlice<T>
{
	/// <summary>
	/// A small random depth keeps neighbouring pieces from fighting over the same z.
	/// </summary>
	protected static readonly FloatRange kZRange = new FloatRange(-0.01f, 0.01f);

	protected Transform _transform;

	/// <summary>
	/// Distance from this piece's point to the next piece's point.
	/// </summary>
	public abstract float offset { get; }

	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_transform = transform;
	}

	/// <summary>
	/// The point is in world space.
	/// </summary>
	public virtual void OnSpawn(Vector2 point)
	{
		_transform.position = GetSpawnPosition(point);
	}

	protected virtual Vector3 GetSpawnPosition(Vector2 point)
	{
		return new Vector3(point.x, point.y, kZRange.Random());
	}

	/// <summary>
	/// Moves a local position by a random depth from kZRange.
	/// </summary>
	protected static void AddRandomOffsetAlongZ(ref Vector3 position)
	{
		position.z += kZRange.Random();
	}
}
