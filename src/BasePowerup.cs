/*
 * Pooled base for pickups on the track. OnInstantiate caches the object and transform, adds the
 * instance to a static registry and lets the subclass set its preset. OnPop enables the collider
 * and recycler slave, and OnPush disables them. A trigger contact with a "CollectableTaker"
 * collider turns the collider off and hands the taker to the subclass's OnTake. The callback
 * passed to Init hears true after an accepted take, and false when a hinted powerup is pushed back
 * to the pool.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BasePowerup : PoolRecyclable<BasePowerup>
{
	/// <summary>
	/// Holds every instance that went through OnInstantiate, pooled or live, until it is destroyed;
	/// HideAllAfter skips the pooled ones.
	/// </summary>
	private static HashSet<BasePowerup> _all = new HashSet<BasePowerup>();

	private const float kHideMomentOffset = 0.25f;
	
	[SerializeField]
	protected CircleCollider2D _collider = default;

	protected GameObject _gameObject;
	protected Transform _transform;
    
	protected BasePowerupPreset _basePreset;

	protected bool _isCatchable;
	public virtual float probabilityFactor => 1f;

	/// <summary>
	/// Returns the object cast to the interface when the subclass set _isCatchable from the
	/// constructor through SetIsCatchable, and null otherwise.
	/// </summary>
	public ICatchablePowerup asCatchable
	{
		get
		{
			if (_isCatchable)
				return (ICatchablePowerup) this;
			return null;
		}
	}

	private System.Action<bool> _onHintRelease;
	private bool _isHinted;

	public override void OnInstantiate()
	{
		base.OnInstantiate();

		_gameObject = gameObject;
		_transform = transform;
		_all.Add(this);
		SetBasePreset();
	}

	public override void OnPop()
	{
		base.OnPop();
		_collider.enabled = true;
		_recyclerSlave.state = true;
	}

	protected abstract void SetBasePreset();

	public override void OnPush()
	{
		_collider.enabled = false;
		_recyclerSlave.state = false;

		// _isHinted is cleared only here, so a hinted powerup that was already taken still reports
		// false when it is pushed.
		if (_isHinted)
			_onHintRelease(false);
		_isHinted = false;
	}

	protected BasePowerup()
	{
		SetIsCatchable();
	}
	
	protected abstract void SetIsCatchable();

	protected virtual void OnDestroy()
	{
		_all.Remove(this);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("CollectableTaker"))
		{
			var taker = other.GetComponent<BaseCollectableTaker>();
			if (null != taker)
				OnTakeExternal(taker);
		}
	}

	/// <summary>
	/// Recycles live powerups whose x plus 0.25 passes the moment; with fromMoment 10.1, a powerup
	/// at x 10 (10.25) is recycled and one at 9.8 (10.05) is kept.
	/// </summary>
	public static void HideAllAfter(float fromMoment)
	{
		foreach (BasePowerup powerup in _all)
		{
			if (!powerup.isInPool)
			{
				float moment = powerup.transform.position.x + kHideMomentOffset;
				if(moment > fromMoment)
					powerup.Recycle();
			}
		}
	}

	public virtual void InitPrefab()
	{
	}

	public void Init(System.Action<bool> onHintRelease)
	{
		_onHintRelease = onHintRelease;
	}

	public virtual void OnSpawn(Vector3 point, bool isHinted = false)
	{
		_transform.position = point + _basePreset.offset;
		_isHinted = isHinted;
	}

	/// <summary>
	/// The five listed surface types give Ok; any other type, or a null surface, gives Replace, so
	/// the sampler moves on to the next hit below.
	/// </summary>
	public virtual SpawnState CanSpawn(BaseSurface surface)
	{
		if (null != surface)
		{
			var type = surface.type;
			if (type == SurfaceType.Normal ||
			    type == SurfaceType.TasteStrawberry ||
			    type == SurfaceType.TasteVanilla ||
			    type == SurfaceType.TasteChocolate ||
			    type == SurfaceType.TasteOtherwise
			    )
				return SpawnState.Ok;
		}
		return SpawnState.Replace;
	}

	private void OnTakeExternal(BaseCollectableTaker taker)
	{
		// The collider is disabled first so the same contact cannot fire again; the hint callback
		// is called only when the subclass accepts the take.
		_collider.enabled = false;

		if (OnTake(taker))
			_onHintRelease(true);
	}

	protected abstract bool OnTake(BaseCollectableTaker taker);
}
