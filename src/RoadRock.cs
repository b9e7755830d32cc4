/*
 * Road rock slice that is activated on pop and deactivated on push. Each spawn applies the preset
 * angle and scale, then assigns a sorting order from a counter shared by all rocks. Offset is the
 * rock's horizontal extent, reduced by a random overlap on every read.
 */
using UnityEngine;
using DALRITRO.Utilities;


public class RoadRock : BaseEnvironmentSurfaceSlice
{
	const float kOverlap = -0.001f;
	const int kTopLocalOrder = 3;
	static readonly Vector3 kForward = Vector3.forward;
	[SerializeField] RoadRockPreset _preset;

	GameObject _gameObject;
	Transform _root;
	SpriteRenderer _sprite;
	FloatRange _overlapRange;

	float _width;
	float _angle;

	int _initSortingOrder;

	/// <summary>
	/// Static, so all RoadRock instances share one counter cycling 0, 1, 2.
	/// </summary>
	static int _localOrder;



	/// <summary>
	/// Re-randomized on each read. For example, width 1, angle 60° and overlap 0.2 give 1 × 0.5 ×
	/// 0.8 - 0.001 = 0.399.
	/// </summary>
	public override float offset => _width * Mathf.Cos(_angle * Mathf.Deg2Rad) * (1f - Mathf.Clamp01(_overlapRange.Random())) + kOverlap;



	public override void OnInstantiate()
	{
		base.OnInstantiate();
		InitInternal();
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

		_angle = _preset.angle;
		var scale = _preset.scale;

		_transform.localScale = new Vector3(scale, scale, 1);
		_root.localRotation = Quaternion.AngleAxis(_angle, kForward);
		_sprite.sortingOrder = _initSortingOrder + _localOrder;
		_localOrder = (_localOrder + 1) % kTopLocalOrder;
	}


	void InitInternal()
	{
		_overlapRange = _preset.overlapRange;
		_sprite = GetComponentInChildren<SpriteRenderer>();
		_initSortingOrder = _sprite.sortingOrder;
		_width = _sprite.sprite.SpriteWidth();
		_gameObject = gameObject;
		_root = _sprite.transform;
	}
}
