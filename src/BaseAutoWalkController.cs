using System;
using UnityEngine;

/// <summary>
/// Walks the character by itself to a point on x, then stops and calls back. The point can be a
/// transform, followed while it moves.
/// </summary>
public abstract class BaseAutoWalkController : BaseWalkController
{
	private bool _isWalking;
	private float _destinationX;
	private Transform _destination;
	private Action _onStop;

	public void WalkTo(float xPosition, Action onStop = null)
	{
		WalkTo(xPosition, null, onStop);
	}

	public void WalkTo(Transform point, Action onStop = null)
	{
		WalkTo(point.position.x, point, onStop);
	}

	/// <summary>
	/// Does nothing, and never calls back, when the walk cannot be acquired.
	/// </summary>
	private void WalkTo(float xPosition, Transform point, Action onStop)
	{
		if (!Acquire())
		{
			return;
		}

		_destinationX = xPosition;
		_destination = point;
		_onStop = onStop;
		_isWalking = true;
	}

	protected virtual void Update()
	{
		if (!_isWalking)
		{
			return;
		}

		if (null != _destination)
		{
			_destinationX = _destination.position.x;
		}

		float x = _target.position.x;
		// One frame's step; when the point is nearer than that, the walk ends here.
		float step = _owner.walkSpeed * Time.deltaTime;

		if (Mathf.Abs(_destinationX - x) <= step)
		{
			StopWalking();
		}
		else if (_destinationX < x)
		{
			WalkLeft();
		}
		else
		{
			WalkRight();
		}
	}

	/// <summary>
	/// Ending a walk, whether it arrived or was cancelled, calls back once.
	/// </summary>
	protected override void StopWalking()
	{
		base.StopWalking();

		if (!_isWalking)
		{
			return;
		}

		_isWalking = false;
		_destination = null;

		Action onStop = _onStop;
		_onStop = null;
		if (null != onStop)
		{
			onStop();
		}
	}
}
