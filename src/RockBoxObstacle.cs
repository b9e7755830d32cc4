/*
 * Sprite box with fixed rock types that takes a random sprite from its container on each spawn.
 * When the pass trigger reports Exit, it unlocks the rock photo in the travel book.
 */
using TravelBook;
using UnityEngine;

/// <summary>
/// Attached to "RockBoxObstacle".
/// </summary>
public class RockBoxObstacle : SpriteBoxObstacle
{
	#region Inspector

	[SerializeField]
	private RawSpriteContainer _sprites;

	#endregion

	public override UsualObstacleType		type { get { return UsualObstacleType.RockBox; } }
	public override DamagerType				damagerType { get { return DamagerType.RockBox; } }

	public override void		OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		_sprite.sprite = _sprites.random;
	}

	public override void OnPassTrigger(ObstaclePassTriggerState state)
	{
		base.OnPassTrigger(state);
		// Only the Exit state unlocks the photo; other pass states only reach the base handling.
		if (ObstaclePassTriggerState.Exit == state)
		{
			TravelBookManager.I.UnlockPhoto(ContentName.GF_Photo_Rock, false);
		}
	}
}
