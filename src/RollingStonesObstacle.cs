/*
 * Row of pooled rolling stones whose approach shakes the race camera. On instantiate it caches
 * transforms and the race vehicle, fills a pool of countRange.max stones wired to the hit and
 * destruction callbacks, and registers a camera floater. On spawn it lays out preset.count stones,
 * moves the pass trigger onto the last stone and starts a coroutine that drives the floater from
 * the vehicle's distance and the share of stones still intact. Pop subscribes to vehicle state
 * changes, and a crash fades the shake and disables the stone triggers. Push returns the stones,
 * stops the shake and unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Obstacles.RollingStonesInternal;
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Attached to "RollingStoneObstacle".
/// </summary>
public class RollingStonesObstacle : BaseUsualObstacle
{
	#region Inspector

	[SerializeField]
	private RollingStoneDamager					_prefab;
	[SerializeField]
	private RollingStonesObstaclePreset			_preset;
	[SerializeField]
	private BaseVibrationPreset					_vibrationPreset;
	[SerializeField]
	private Transform							_stonesRoot;
	[SerializeField]
	private WunderCameraExtra.WunderCameraShakeFloater _floater;

	#endregion

	private BaseVehicleController				_vehicle;
	private ComponentPool<RollingStoneDamager>	_pool;
	private List<RollingStoneDamager>			_stones;
	private Coroutine							_shakeCoroutine;
	private GameObject							_gameObject;
	private Transform							_passTriggerTransform;
	private Transform							_recyclerSlaveTransform;
	private Transform							_lastStoneTransform;
	private Transform							_firstStoneTransform;
	private float								_length;
	private int									_activeStonesCount;
	private bool								_isShaking;

	#region Properties

	public override UsualObstacleType type { get { return UsualObstacleType.RollingStone; } }
	/// <summary>
	/// Extends the base offset by the row length worked out in SpawnStones.
	/// </summary>
	public override float generatorOffset { get { return base.generatorOffset + _length; } }

	#endregion


	#region MonoBehaviour implementation

	public override void OnInstantiate()
	{
		base.OnInstantiate();
		CaptureComponents();
		InitPool();
		AddFloaterEffector();
	}

	public override void OnPush()
	{
		base.OnPush();
		PushStonesToPool();
		OnShakeComplete();
		UnsubscribeVehicle();
		_gameObject.SetActive(false);
	}

	public override void OnPop()
	{
		base.OnPop();
		SubscribeVehicle();
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		_gameObject.SetActive(true);
		SpawnStones();
		Shake();
	}

	#endregion


	#region Private methods

	private void AddFloaterEffector()
	{
		UnitySemiSingleton<BaseRaceManager>.I.camera.AddEffector(_floater);
		_floater.factor = 0f;
	}

	private void CaptureComponents()
	{
		_gameObject = gameObject;
		_passTriggerTransform = _passTrigger.transform;
		_recyclerSlaveTransform = _recyclerSlave.transform;
		_vehicle = UnitySemiSingleton<BaseRaceManager>.I.vehicle;
	}

	/// <summary>
	/// The flag keeps a second spawn from starting another coroutine while one is still active.
	/// </summary>
	private void Shake()
	{
		if (_isShaking)
		{
			return;
		}

		_isShaking = true;
		_shakeCoroutine = StartCoroutine(ShakeCoroutine());
	}

	private IEnumerator ShakeCoroutine()
	{
		var vehicleTransform = _vehicle.transform;
		_floater.Run(0f);
		var totalStonesCount = _activeStonesCount;
		var shakeDistance = _preset.shakeDistance;
		var curve = _preset.shakeForceCurve;
		// The loop ends once OnShakeComplete clears the flag; FadeShake stops the coroutine
		// directly instead.
		while (_isShaking)
		{
			var distance = GetShakeDistance(vehicleTransform);
			if (distance < shakeDistance)
			{
				// f1 is the share of stones not yet destroyed, and f2 is 1 at distance 0 and 0 at
				// shakeDistance. For example, shakeDistance 10, distance 4 and 3 of 6 stones left
				// give curve(0.6) × 0.5. Outside shakeDistance the factor keeps its last value.
				var f1 = Mathf.Clamp01((float)_activeStonesCount / totalStonesCount);
				var f2 = Mathf.InverseLerp(shakeDistance, 0f, distance);
				var f3 = curve.Evaluate(f2);
				_floater.factor = f3 * f1;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Horizontal gap from the vehicle to the row: first stone x minus vehicle x while the vehicle
	/// is before the first stone, vehicle x minus last stone x once it is past the last, and 0
	/// between them. With stones from 10 to 16, a vehicle at 4 gives 6, at 20 gives 4, and at 12
	/// gives 0.
	/// </summary>
	private float GetShakeDistance(Transform vehicle)
	{
		var distance = 0f;
		var distanceToLast = _firstStoneTransform.position.x - vehicle.position.x;
		distance = (distanceToLast > 0f) ? distanceToLast : distance;
		var distanceToFirst = vehicle.position.x - _lastStoneTransform.position.x;
		distance = (distanceToFirst > 0f) ? distanceToFirst : distance;
		return distance;
	}

	/// <summary>
	/// Each step is size × 0.22 + gap. Sizes 2 and 3 with a gap of 0.5 give steps of 0.94 and 1.16.
	/// _length sums every step, including the one after the last stone.
	/// </summary>
	private void SpawnStones()
	{
		_length = 0f;
		var point = Vector2.zero;
		var gap = _preset.gap;
		var count = _preset.count;
		for (int i = 0; i < count; i++)
		{
			var size = _preset.sizeRange.Random();
			var stone = _pool.Pop();
			_stones.Add(stone);
			stone.Spawn(point, size);
			stone.Run();
			var distance = size * 0.22f + gap;
			point.x += distance;
			_length += distance;
			if (i == 0)
			{
				_firstStoneTransform = stone.transform;
			}
			if (count - 1 == i)
			{
				var lastStoneTransform = stone.transform;
				// The pass trigger is parented to the last stone and moves with it, while the
				// recycler slave is only placed at the last stone's position at spawn time.
				_passTriggerTransform.SetParent(lastStoneTransform, true);
				_passTriggerTransform.localPosition = Vector3.zero;
				_recyclerSlaveTransform.position = lastStoneTransform.position;
				_lastStoneTransform = lastStoneTransform;
			}
		}
		_activeStonesCount = count;
	}

	private void PushStonesToPool()
	{
		for (int i = 0, count = _stones.Count; i < count; i++)
		{
			_stones[i].PushToPool();
		}
		// Empties the list after the stones return to the pool, so the next spawn starts from
		// zero.
		_stones.ClearIfNotEmpty();
	}

	private void DisableStonesDamagers()
	{
		for (int i = 0, count = _stones.Count; i < count; i++)
		{
			_stones[i].DisableVehicleDamager();
		}
	}

	private void DisableStonesTriggers()
	{
		for (int i = 0, count = _stones.Count; i < count; i++)
		{
			_stones[i].DisableVehicleTrigger();
		}
	}

	/// <summary>
	/// The first hit disables every stone's damager, so one run produces one failure and one
	/// vibration.
	/// </summary>
	private void OnVehicleHit()
	{
		PassTriggerHelper.SetFailureIfRequired(ref _passState);
		DisableStonesDamagers();
		Vibrate();
	}

	/// <summary>
	/// Lowers the count that scales the shake through f1.
	/// </summary>
	private void OnStoneDestruction()
	{
		--_activeStonesCount;
	}

	private void Vibrate()
	{
		if (null != _vibrationPreset)
		{
			VibrationHelper.Vibrate(_vibrationPreset, suppress: true);
		}
	}

	private void InitPool()
	{
		// The list and the pool both get countRange.max entries, and each pooled stone receives
		// its callbacks and preset only here.
		var count = _preset.countRange.max;
		_stones = new List<RollingStoneDamager>(count);
		_pool = new ComponentPool<RollingStoneDamager>(count, _prefab, _stonesRoot);
		var list = _pool.list;
		for (int i = 0; i < count; i++)
		{
			list[i].Init(OnVehicleHit, OnStoneDestruction, _preset);
		}
	}

	private void SubscribeVehicle()
	{
		_vehicle.onStateChanged += OnVehicleStateChanged;
	}

	private void UnsubscribeVehicle()
	{
		_vehicle.onStateChanged -= OnVehicleStateChanged;
	}

	/// <summary>
	/// Only a crash reacts; other states are ignored.
	/// </summary>
	private void OnVehicleStateChanged(VehicleState state)
	{
		if (VehicleState.Crashed == state)
		{
			FadeShake();
			DisableStonesTriggers();
		}
	}

	private void FadeShake()
	{
		if (!_isShaking)
		{
			return;
		}

		this.StopCoroutineSafe(ref _shakeCoroutine);
		// Fades the floater to zero over 5 seconds and then clears the shaking flag; the tween is
		// not stored.
		DOTween.To(() => _floater.factor, x => _floater.factor = x, 0f, 5f)
						  .OnComplete(OnShakeComplete);
	}

	/// <summary>
	/// OnPush also calls this directly, which ends any coroutine loop and zeroes the floater.
	/// </summary>
	private void OnShakeComplete()
	{
		_isShaking = false;
		_floater.factor = 0f;
	}
	#endregion
}
