/*
 * Mountain slice that gets a random flip, scale and downward shift on every spawn. Its spacing
 * follows the rolled horizontal scale. The object is hidden while pushed back into the pool and
 * shown again when popped.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class BackMountainSlice : BaseEnvironmentSurfaceSlice
{
	public override float offset
	{
		get
		{
			return _scaleX * _overlap.Random();
		}
	}

	void OnValidate()
	{
		// Runs in the editor and includes inactive children, so every child sprite takes _color
		// whenever the inspector changes.
		_sprites = GetComponentsInChildren<SpriteRenderer>(true);

		for (int i = 0, len = _sprites.Length; i < len; i++)
		{
			_sprites[i].color = _color;
		}
	}
	
	public override void OnInstantiate()
	{
		base.OnInstantiate();

		// Cached here, so OnPop and OnPush rely on OnInstantiate having run first.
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
		// Randomize runs before the base spawn so the new scale is set before placement, and
		// offset then reads the new _scaleX.
		Randomize();

		// With the default range the slice sinks by up to 0.5 below the given point.
		point.y += _yOffset.Random();
		
		base.OnSpawn(point);
	}

	void Randomize()
	{
		_topSprite.flipX = RandomUtility.trueOrFalse;
		var scale = _scaleRange.Random();
        _transform.localScale = scale;
		// offset multiplies this by the overlap roll: scale 2 and roll 0.7 give spacing 1.4.
		_scaleX = scale.x;
	}
	
	[SerializeField]
	SpriteRenderer _topSprite;
	[SerializeField]
	Color _color = Color.white;

	[Header("Params")]
	[SerializeField]
	Vector2Range _scaleRange = new Vector2Range(Vector2.one, Vector2.one);
	[SerializeField]
	FloatRange _yOffset = new FloatRange(-.5f, 0f);
	[SerializeField]
	FloatRange _overlap = new FloatRange(.5f, .9f);

	GameObject _gameObject;
	SpriteRenderer[] _sprites;
	float _scaleX = 1f;
}
