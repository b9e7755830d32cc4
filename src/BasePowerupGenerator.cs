/*
 * Spawns powerups along the track's x axis, where a moment is an x position. On each Tack that
 * reaches _nextMoment, UseHints may move the moment onto a registered hint just past the right
 * camera edge. Next then picks a config index by weighted probability, and Spawn casts a ray down
 * at that x to find an allowed surface and pops the prefab's pool there. A hint registered with a
 * moment can pull _nextMoment forward, and only a bubble may spawn then. The hint-release callback
 * given to each pooled powerup feeds a state gate that limits how often this can happen.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BasePowerupGenerator : BaseInstantGenerator<BasePowerup, PowerupConfig, PowerupConfigList, int>
{
	protected float _moment;
	[SerializeField]
	protected Transform _spawnParent = default;
	
	[SerializeField]
	protected FloatReference _minSpawnPeriod = (FloatReference)10f;

	/// <summary>
	/// Hints waiting to be used; UseHints removes at most one per spawn, and UnregisterHint removes
	/// one when it is recycled.
	/// </summary>
	private HashSet<PowerupHint> _hints = new HashSet<PowerupHint>();
	
	/// <summary>
	/// Gate for hints that pull the spawn forward: it starts in cooldown, becomes Allowed after one
	/// ordinary spawn, moves to ForbiddenJustUsed after a hinted spawn, and returns to cooldown
	/// when a hinted powerup is pushed.
	/// </summary>
	private PeriodBreakState _periodBreakState = PeriodBreakState.ForbiddenCooldown;
	/// <summary>
	/// Negative infinity lets the first minimum-period check pass for any moment.
	/// </summary>
	private float _prevSpawnMoment = float.NegativeInfinity;
	private int _bubblePowerupID = -1;

	protected const string kSurfaceTag = "Surface";
	
	protected const float kRaycastUp = 100f;
	protected const float kRaycastDistance = 200f;
	
	protected const float kZeroProbability = 0f;

	private const float kHintOffset = 0.5f;
	
	private static readonly Vector2 kVector2Down = Vector2.down;

	/// <summary>
	/// One hit buffer shared by all generators; each ray examines at most 32 hits.
	/// </summary>
	private static RaycastHit2D[] _hits = new RaycastHit2D[32];

	private WunderCameraAnchors _cameraAnchors;
	
	private ContactFilter2D _contactFilter;
	private bool _isHintQueued;

	protected override float momentOffset { get { return -2f; } }

	protected override Transform GetSpawnParent(PowerupConfig config)
	{
		return _spawnParent;
	}

	public override void Init()
	{
		base.Init();

		InitPrefabs();
		InitContactFilter();
		InitCameraAnchors();
		FindBubblePowerupID();
	}

	public void RegisterHint(PowerupHint hint)
	{
		RegisterHintInternal(hint);
	}

	/// <summary>
	/// With a minimum period of 10 and the last spawn at 40, a hint at 52 (gap 12) moves the next
	/// spawn to 52, while one at 45 (gap 5) is only stored for UseHints.
	/// </summary>
	public void RegisterHint(PowerupHint hint, float moment)
	{
		if (_periodBreakState != PeriodBreakState.Allowed)
			return;
		
		RegisterHintInternal(hint);
		if (moment - _prevSpawnMoment >= _minSpawnPeriod)
		{
			_nextMoment = moment;
			_isHintQueued = true;
		}
	}

	public void UnregisterHint(PowerupHint hint)
	{
		_hints.Remove(hint);
	}

	protected override void Tack(float moment)
	{
		if (enabled)
		{
			_moment = moment;
			// _isHintQueued is read by Next and Spawn, so it is cleared only after both have run.
			if (moment >= _nextMoment)
			{
				UseHints();
				int index = NextData();
				SpawnState state = Spawn(index, _moment);
				HandleSpawnState(state, index);
				_isHintQueued = false;
			}
		}
	}

	protected override SpawnState Spawn(int id, float moment)
	{
		if (id < 0)
			return SpawnState.Drop;
        
		var pool = _pools[id];
		var prefab = pool.prefab;
        
		if (SampleSurface(prefab, moment, out Vector2 point))
		{
			var spawnable = pool.Pop();
			spawnable.OnSpawn(point, _isHintQueued);

			if (_isHintQueued)
				_periodBreakState = PeriodBreakState.ForbiddenJustUsed;
			else if (_periodBreakState == PeriodBreakState.ForbiddenCooldown)
				_periodBreakState = PeriodBreakState.Allowed;

			_prevSpawnMoment = moment;

			return SpawnState.Ok;
		}
		return SpawnState.Drop;
	}

	protected override int Next()
	{
		return  _configs.GetIndexByProbabilities(ProbabilityFactorWithHint);
	}

	protected override void SetNextMoment()
	{
		// Seeds _nextMoment with the moment actually used, which UseHints may have moved onto a
		// hint, before the base step runs.
		_nextMoment = _moment;
		base.SetNextMoment();
	}

	protected override void OnInstantiatePoolable(BasePowerup poolable)
	{
		poolable.Init(OnHintReleased);
	}

	protected int FindID<T>() where T : BasePowerup
	{
		for (int i = 0, count = _configs.Length; i < count; i++)
		{
			var powerup = _configs[i].powerup;
			if (powerup is T _)
				return i;
		}
		return -1;
	}
	
	private void RegisterHintInternal(PowerupHint hint)
	{
		_hints.Add(hint);
	}

	private void FindBubblePowerupID()
	{
		_bubblePowerupID = FindID<BubblePowerup>();
	}

	/// <summary>
	/// While a hint is queued and a bubble config exists, every other config weighs zero, so only
	/// the bubble can be picked; without a bubble config the weights are unchanged.
	/// </summary>
	private float ProbabilityFactorWithHint(PowerupConfig config)
	{
		if (_isHintQueued && _bubblePowerupID >= 0)
		{
			if (config.id != _bubblePowerupID)
				return kZeroProbability;
			
			return config.probability;
		}

		return config.probability;
	}
	
	/// <summary>
	/// Example: with _moment 30 and a hint at 31.5 inside the ±2.5 range, the moment becomes 31.5;
	/// it is kept if the right anchor is at 30.8, because 31.5 &gt;= 31.3.
	/// </summary>
	private void UseHints()
	{
		float moment = _moment;
		
		PowerupHint usedHint = null;
		foreach (var hint in _hints)
		{
			if (hint.IsGood(ref moment))
			{
				float rightAnchorMoment = _cameraAnchors[WunderCamera.Anchor.Right].x;
				if (moment >= rightAnchorMoment + kHintOffset)
				{
					_moment = moment;
					usedHint = hint;
					break;
				}
			}
		}

		if (usedHint != null)
			_hints.Remove(usedHint);
	}

	private bool SampleSurface(BasePowerup powerup, float moment, out Vector2 point)
	{
		point = new Vector2();
		
		// The ray starts at height 100 and runs 200 units down, so it covers y from 100 to -100 at
		// x = moment.
		int hitCount = Physics2D.Raycast(new Vector2(moment, kRaycastUp), kVector2Down, _contactFilter, _hits, kRaycastDistance);
		for (int i = 0; i < hitCount; i++)
		{
			var hit = _hits[i];
			var collider = hit.collider;
			if(collider.CompareTag(kSurfaceTag))
			{
				var surface = BaseSurface.Get(collider);
				// Replace moves on to the next hit, Ok takes this hit's point and Drop ends the
				// search; if no hit is accepted, the spawn is dropped.
				switch (powerup.CanSpawn(surface))
				{
					case SpawnState.Replace:
						continue;
					case SpawnState.Ok:
						point = hit.point;
						return true;
					case SpawnState.Drop:
						return false;
				}
			}
		}
		
		return false;
	}
	
	private void InitCameraAnchors()
	{
		var camera = BaseRaceManager.I.camera;
		_cameraAnchors = camera.anchors;
	}

	private void InitContactFilter()
	{
		_contactFilter = new ContactFilter2D();
		// Trigger colliders on surface layers also count as hits.
		_contactFilter.useTriggers = true;
		_contactFilter.SetLayerMask(Race.Consts.LayerMasks.AllSurface);
	}

	private void InitPrefabs()
	{
		foreach (PowerupConfig config in _configs)
		{
			config.powerup.InitPrefab();
		}
	}

	private void OnHintReleased(bool state)
	{
		// Only a release reported as false resets the gate to cooldown; a take (true) leaves it as
		// it is.
		if (!state)
			_periodBreakState = PeriodBreakState.ForbiddenCooldown;
	}

	private enum PeriodBreakState
	{
		ForbiddenJustUsed,
		ForbiddenCooldown,
		Allowed,
	}
}
