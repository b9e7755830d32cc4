/*
 * Bush slice spaced by a random fraction of its width, so neighbouring bushes overlap. The width
 * is the sprite width less one percent and is cached in OnInstantiate.
 */
using UnityEngine;

public class BackBushSurfaceSlice : BaseEnvironmentSurfaceSlice
{
	const float kOverlapFactor = .01f;

	public override float offset
	{
		get
		{
			// Reads 0 until OnInstantiate has set _width. Example: width 2 and a roll of 0.5 give
			// an offset of 1.
			return _width * _overlap.Random();
		}
	}

	public override void OnInstantiate()
	{
		base.OnInstantiate();

		_width = _sprite.size.x * (1f - kOverlapFactor);
	}

	[SerializeField]
	SpriteRenderer _sprite;
	[SerializeField]
	FloatRange _overlap = new FloatRange(.48f, 1f);

	float _width;
}
