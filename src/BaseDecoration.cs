/*
 * Base for pooled decorations: Awake caches the transform that OnSpawn moves to the spawn point,
 * and CanSpawn accepts any non-null surface.
 */
using UnityEngine;

public abstract class BaseDecoration : PoolRecyclable<BaseDecoration>
{
	public abstract void InitPrefab();
	protected Transform _transform;

	public override void OnPush()
	{
		
	}

	public virtual float probabilityFactor { get { return 1.0f; } }
	public virtual float cameraDeadZone { get { return 0.0f; } }
	public virtual float parallaxCompensationFactor { get { return 0.0f; } }

	void Awake()
	{
		// OnSpawn uses this cached value, so it must not run before Awake.
		_transform = transform;
	}
	public virtual void OnSpawn(Vector3 point)
	{
		_transform.position = point;
	}

	public virtual bool CanSpawn(BaseSurface surface)
	{
		return null != surface;
	}
}
