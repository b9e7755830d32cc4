/*
 * Wall block slice that is activated on pop and deactivated on push. Each spawn applies the preset
 * sprite with a random vertical flip. Offset is a thousandth less than the preset width.
 */
using DALRITRO.Utilities;
using UnityEngine;


public class WallBlock : BaseEnvironmentSurfaceSlice
{
	const float kOverlap = -0.001f;
	[SerializeField] protected SpriteRenderer _sprite;
	[SerializeField] protected WallBlockPreset _preset;

	GameObject _gameObject;

	public override float offset => _preset.width + kOverlap;


	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_gameObject = gameObject;
	}

	public override void OnPop()
	{
		base.OnPop();
		_gameObject.SetActive(true);
	}

	public override void OnPush()
	{
		base.OnPush();
		_gameObject.SetActive(false);
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		_sprite.sprite = _preset.sprite;
		_sprite.flipY = RandomUtility.trueOrFalse;
	}
}
