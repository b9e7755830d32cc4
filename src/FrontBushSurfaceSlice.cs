/*
 * Builds one front-bush slice from up to three sprites: a primary bush that is always shown, plus
 * an optional secondary bush and an optional ball. Each appears according to a probability from
 * the shared preset. OnInstantiate caches the width, the transforms and the prefab sorting orders.
 * Each OnSpawn then randomizes flips, depth offsets, visibility and positions, and finishes with
 * UpdateSortingOrder. That last step layers the preset's order offset on top of the orders it
 * chose. The reported offset is the cached width scaled by the preset's overlap factor.
 */
using UnityEngine;
using DALRITRO.Utilities;


public class FrontBushSurfaceSlice : BaseEnvironmentSurfaceSlice
{
	protected const float kOverlapFactor = 0.01f;
	protected const int kSecondaryBaseOrder = 2;
	protected const int kSecondaryOrderFactor = -100;
	[SerializeField] protected FrontBushPreset _preset;

	[SerializeField] protected SpriteRenderer _primary;
	[SerializeField] protected SpriteRenderer _secondary;
	[SerializeField] protected SpriteRenderer _ball;

	protected float _width;

	protected Transform _primaryTransform;
	protected Transform _secondaryTransform;
	protected Transform _ballTransform;

	SortingOrder _initSortingOrder;


	public override float offset => _width * _preset.overlapFactor;


	public override void OnInstantiate()
	{
		base.OnInstantiate();
		// Uses 99% of the primary renderer's width, so offset is slightly under the full sprite
		// width.
		_width = _primary.size.x * 0.99f;
		_primaryTransform = _primary.transform;
		_secondaryTransform = _secondary.transform;
		_ballTransform = _ball.transform;
		// Captured once, before any spawn changes the orders. Each spawn then rebuilds the orders
		// from these prefab values, so the preset offset never adds up over reuses.
		CaptureInitSortingOrder();
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);

		_primary.flipX = RandomUtility.trueOrFalse;
		_primary.sprite = _preset.bushSprite;
		var primaryPos = _primaryTransform.localPosition;
		AddRandomOffsetAlongZ(ref primaryPos);
		_primaryTransform.localPosition = primaryPos;
		_primary.enabled = true;


		var lucky = RandomUtility.GetLucky(_preset.secondaryProbability);
		_secondary.enabled = lucky;
		if (lucky)
		{
			Vector3 secondaryPos = _preset.secondaryPosition;
			AddRandomOffsetAlongZ(ref secondaryPos);
			_secondaryTransform.localPosition = secondaryPos;
			_secondary.flipX = RandomUtility.trueOrFalse;
			// A lower secondary bush gets a higher order. For example, y = 0.05 gives ceil(-5) + 2
			// = -3, and y = -0.031 gives ceil(3.1) + 2 = 6.
			var localSortOrder = Mathf.CeilToInt(kSecondaryOrderFactor * secondaryPos.y);
			_secondary.sortingOrder = localSortOrder + kSecondaryBaseOrder;
			_secondary.sprite = _preset.bushSprite;
		}


		lucky = RandomUtility.GetLucky(_preset.ballProbability);
		_ball.enabled = lucky;
		if (lucky)
		{
			_ball.sprite = _preset.ballSprite;
			_ball.flipX = RandomUtility.trueOrFalse;
			// Either -1 or 1. The value is both the ball's base order and the choice of which
			// height rule below is used.
			var localOrder = RandomUtility.minusOneOrOne;
			_ball.sortingOrder = localOrder;
			var range = _preset.ballPositionXRange;
			var xmax = range.max;
			var x = _preset.ballPositionX;
			// With xmax = 1 and x = 0.6, this gives sqrt(1 - 0.36) - 1 = -0.2, a point on the
			// upper arc of a circle of radius xmax centred xmax below the origin. When |x| >=
			// xmax, tmp is not positive and the height falls back to -xmax.
			var tmp = xmax * xmax - x * x;
			var tmp2 = (tmp > 0 ? Mathf.Sqrt(tmp) : 0) - xmax;
			// A ball with order 1 gets a random height between -xmax and the arc height. A ball
			// with order -1 sits exactly on the arc.
			if (localOrder > 0)
				tmp2 = Random.Range(-xmax, tmp2);
			var y = tmp2;
			var pos = new Vector3(x, y);

			AddRandomOffsetAlongZ(ref pos);
			_ballTransform.localPosition = pos;
		}


		// Runs last because the secondary and ball branches overwrite their orders; this adds the
		// preset offset onto the computed orders of shown parts and the captured orders otherwise.
		UpdateSortingOrder();
	}


	void CaptureInitSortingOrder()
	{
		_initSortingOrder = new SortingOrder()
		{
			primary = _primary.sortingOrder,
			secondary = _secondary.sortingOrder,
			ball = _ball.sortingOrder,
		};
	}

	void UpdateSortingOrder()
	{
		var order = _preset.localSortingOrder;
		_primary.sortingOrder = _initSortingOrder.primary + order;
		_secondary.sortingOrder = (_secondary.enabled ? _secondary.sortingOrder : _initSortingOrder.secondary) + order;
		_ball.sortingOrder = (_ball.enabled ? _ball.sortingOrder : _initSortingOrder.ball) + order;
	}


	/// <summary>
	/// Prefab sorting orders of the three renderers, captured in OnInstantiate.
	/// </summary>
	struct SortingOrder
	{
		public int primary;
		public int secondary;
		public int ball;
	}
}
