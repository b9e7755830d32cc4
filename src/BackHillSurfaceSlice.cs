/*
 * Hill slice spaced by its full cached width with no random overlap. On spawn its height is
 * snapped to a grid and it gets a random depth.
 */
using UnityEngine;

public class BackHillSurfaceSlice : BaseEnvironmentSurfaceSlice
{
	const float kOverlapFactor = .01f;

	public override float offset
	{
		get
		{
			// There is no overlap for more convinient scaling
			return _width;
		}
	}

	public override void OnInstantiate()
	{
		base.OnInstantiate();

		// The one percent trim still leaves a slight overlap even though offset adds none.
		_width = _sprite.size.x * (1f - kOverlapFactor);
	}

	protected override Vector3 GetSpawnPosition(Vector2 point)
	{
		// Snaps y to the nearest multiple of _minOffsetY, e.g. 0.12345 with step 0.001 becomes
		// 0.123; z comes from the inherited kZRange.
		float y = Mathf.Round(point.y / _minOffsetY) * _minOffsetY;
		return new Vector3(point.x, y, kZRange.Random());
	}

	[SerializeField]
	SpriteRenderer _sprite;
	[SerializeField]
	float _minOffsetY = .001f;

	float _width;
}
