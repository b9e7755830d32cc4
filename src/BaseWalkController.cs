using System;
using UnityEngine;

/// <summary>
/// One way a character walks (input, pointer, automatic). The WalkManager on the same GameObject
/// inits it; before walking it acquires the walk from the manager, which lets only one controller
/// hold it at a time, by priority. While locked it does not walk, save an automatic walk: the
/// scene's own walk, which the callers start right after locking the player's walks.
/// </summary>
public abstract class BaseWalkController : MonoBehaviour
{
	/// <summary>
	/// Waits while the controller is walking.
	/// </summary>
	public class Wait : CustomYieldInstruction
	{
		private readonly BaseWalkController _controller;

		public Wait(BaseWalkController controller)
		{
			_controller = controller;
		}

		public override bool keepWaiting
		{
			get { return _controller.isAcquired; }
		}
	}

	[SerializeField]
	private int _priority;

	protected WalkManager _owner;
	protected Animator _animator;
	protected InputPlayer _inputPlayer;

	/// <summary>
	/// The transform that walks: the one of the WalkManager.
	/// </summary>
	protected Transform _target;

	private Func<BaseWalkController, bool> _onAcquire;
	private Wait _wait;
	private bool _isLocked;
	private bool _isAcquired;

	public int priority
	{
		get { return _priority; }
	}

	/// <summary>
	/// True while this controller holds the walk.
	/// </summary>
	public bool isAcquired
	{
		get { return _isAcquired; }
	}

	public bool isLocked
	{
		get { return _isLocked; }
	}

	public Wait wait
	{
		get { return _wait; }
	}

	public void Init(WalkManager owner, Animator animator, InputPlayer inputPlayer, Func<BaseWalkController, bool> onAcquire)
	{
		_owner = owner;
		_animator = animator;
		_inputPlayer = inputPlayer;
		_onAcquire = onAcquire;
		_target = owner.transform;
		_wait = new Wait(this);

		InitInternal();
	}

	protected virtual void InitInternal() {}

	/// <summary>
	/// A walk in progress is cancelled.
	/// </summary>
	public void Lock()
	{
		_isLocked = true;
		CancelWalking();
	}

	public void Unlock()
	{
		_isLocked = false;
	}

	/// <summary>
	/// Stops walking if this controller holds the walk.
	/// </summary>
	public void CancelWalking()
	{
		if (_isAcquired)
		{
			StopWalking();
		}
	}

	/// <summary>
	/// Asks the manager for the walk; false while locked (an automatic walk excepted) or when a
	/// controller of equal or higher priority holds it.
	/// </summary>
	protected bool Acquire()
	{
		if (_isLocked && !(this is BaseAutoWalkController))
		{
			return false;
		}

		if (!_isAcquired)
		{
			_isAcquired = _onAcquire(this);
		}

		return _isAcquired;
	}

	protected virtual void WalkLeft()
	{
		_owner.PlayWalkAnimation();
	}

	protected virtual void WalkRight()
	{
		_owner.PlayWalkAnimation();
	}

	/// <summary>
	/// Stops the walk and gives it back.
	/// </summary>
	protected virtual void StopWalking()
	{
		_isAcquired = false;
		_owner.StopWalkAnimation();
	}

	protected abstract void FlipLeft();

	protected abstract void FlipRight();
}
