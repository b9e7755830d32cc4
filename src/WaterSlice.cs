/*
 * Water slice whose offset is 99.9% of its renderer width. Each spawn point is lowered by half the
 * renderer height before base placement.
 */
using UnityEngine;


public class WaterSlice : BaseEnvironmentSurfaceSlice
{
	const float kOverlap = 0.999f;
	[SerializeField] Renderer _renderer;
	Vector2 _size;


	public override float offset => _size.x * kOverlap;


	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_size = _renderer.bounds.size;
	}

	public override void OnSpawn(Vector2 point)
	{
		point.y -= _size.y * 0.5f;
		base.OnSpawn(point);
	}
}
