/*
 * Front hill slice that shows a random sprite from its container on each spawn. The spawn height
 * is snapped to multiples of _minOffsetY, with a random depth from kZRange. Offset is 99% of the
 * sprite width.
 */
using UnityEngine;
using DALRITRO.Utilities;


public class FrontHillSurfaceSlice : BaseEnvironmentSurfaceSlice
{
	const float kOverlapFactor = 0.01f;
	[SerializeField] float _minOffsetY = 0.002f;

	[SerializeField] SpriteRenderer _sprite;
	[SerializeField] RawSpriteContainer _sprites;

	float _width;


	public override float offset => _width;


	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_width = _sprite.size.x * 0.99f;
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		_sprite.sprite = _sprites.random;
	}

	protected override Vector3 GetSpawnPosition(Vector2 point)
	{
		// Rounds to the nearest step. For example, 0.0047 / 0.002 = 2.35, which rounds to 2 and
		// gives 0.004.
		var y = Mathf.Round(point.y / _minOffsetY) * _minOffsetY;
		return new Vector3(point.x, y, kZRange.Random());
	}
}
