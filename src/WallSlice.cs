/*
 * Wall slice that is activated on pop and deactivated on push. Its offset is fixed at instantiate
 * as the sprite width minus a thousandth.
 */
using DALRITRO.Utilities;
using UnityEngine;


public class WallSlice : BaseEnvironmentSurfaceSlice
{
	const float kOverlap = -0.001f;
	[SerializeField] protected SpriteRenderer _sprite;

	GameObject _gameObject;

	float _width;

	public override float offset => _width;


	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_gameObject = gameObject;
		_width = _sprite.sprite.SpriteWidth() + kOverlap;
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
}
