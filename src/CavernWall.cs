/*
 * Cave wall segment that tiles edge to edge with a tiny overlap and shows a random wall sprite on
 * each spawn.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class CavernWall : BaseEnvironmentSurfaceSlice
{
	const float kOverlap = -.001f;

	public override float offset
	{
		get
		{
			// Subtracting 0.001 makes consecutive walls overlap slightly instead of meeting
			// exactly.
			return _width + kOverlap;
		}
	}

	public override void OnInstantiate()
	{
		base.OnInstantiate();

		InitWidth();
		
		_wallSprites = _wallContainer.sprites;
	}
	
	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		
		// Only the sprite changes, so the width measured at instantiation still drives the
		// spacing.
		_sprite.sprite = _wallSprites.Random();
	}

	void InitWidth()
	{
		float spriteWidth = _sprite.sprite.SpriteWidth();
		// lossyScale turns the sprite width into world units. It is read once, so later scale
		// changes do not update _width.
		float lossyScale = transform.lossyScale.x;
		_width = spriteWidth * lossyScale;
	}
	
	[SerializeField]
	protected SpriteRenderer _sprite;
	[SerializeField]
	RawSpriteContainer _wallContainer;

	float _width;
	Sprite[] _wallSprites;
}
