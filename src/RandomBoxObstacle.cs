/*
 * Sprite box whose obstacle and damager types are set in the inspector. If a sprite container is
 * assigned, it picks a random sprite on each spawn.
 */
using UnityEngine;

/// <summary>
/// Attached to "RandomBoxObstacle".
/// </summary>
public class RandomBoxObstacle : SpriteBoxObstacle
{
	#region Inspector

	[SerializeField]
	private UsualObstacleTypeStableEnum		_obstacleType;
	[SerializeField]
	private DamagerTypeStableEnum			_damagerType;
	[SerializeField] [Optional]
	private RawSpriteContainer				_sprites;

	#endregion

	public override UsualObstacleType		type { get { return _obstacleType; } }
	public override DamagerType				damagerType { get { return _damagerType; } }

	public override void		OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		// The container is optional; without it the sprite keeps whatever it last had.
		if(null != _sprites)
		{
			_sprite.sprite = _sprites.random;
		}
	}
}
