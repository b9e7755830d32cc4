/*
 * Environment item drawn by a sprite. OnInstantiate caches the sprite transform and its starting
 * local scale, OnPush hides the sprite while the item sits in the pool, and OnPop shows it again.
 * OnSpawn rebuilds the scale from that cached value each time, so reuse never compounds earlier
 * scaling. It then applies the subclass preset's rotation, a random horizontal flip and, if the
 * preset has one, a size.
 */
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseFrontEnvironmentItem : EnvironmentItem
{
	[SerializeField]
	protected SpriteRenderer		_sprite;

	//
	// data
	//

	protected Transform				_spriteTransform;
	protected Vector2				_spriteScale;

	//
	// props
	//

	protected abstract
			BaseFrontEnvironmentItemPreset		_basePreset
	{
		get;
	}



	public override void		OnInstantiate()
	{
		base.OnInstantiate();
		_spriteTransform = _sprite.transform;
		_spriteScale = _spriteTransform.localScale;
	}

	public override void		OnPush()
	{
		base.OnPush();
		_sprite.enabled = false;
	}

	public override void		OnPop()
	{
		base.OnPop();
		_sprite.enabled = true;
	}

	public override void		OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
	{
		base.OnSpawn(point, pathGenerator);

		var						scale = _spriteScale;

		// For example, a cached scale of (1, 2), a uniform scale of 2 and a non-uniform scale of
		// (1, 0.5) give (2, 2).
		scale *= _basePreset.uniformScale;
		scale.Scale(_basePreset.nonUniformScale);

		_transform.rotation = _basePreset.rotation;
		_spriteTransform.localScale = scale;
		_sprite.flipX = _basePreset.flipXProbability.GetLucky();

		if (_basePreset.hasSize)
		{
			_sprite.size = _basePreset.size;
		}
	}
}
