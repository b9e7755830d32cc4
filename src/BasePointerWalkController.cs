using UnityEngine;

/// <summary>
/// Walks the character toward the pointer while the touch (left mouse button) is held, and stops
/// on release or once the pointer is reached.
/// </summary>
public abstract class BasePointerWalkController : BaseWalkController
{
	/// <summary>
	/// The camera the pointer position is read through; subclasses may replace it in InitInternal.
	/// </summary>
	protected Camera _baseCamera;

	protected override void InitInternal()
	{
		base.InitInternal();
		_baseCamera = Camera.main;
	}

	protected virtual void Update()
	{
		if (null == _inputPlayer || null == _baseCamera)
		{
			return;
		}

		if (!_inputPlayer.isTouchHeld)
		{
			CancelWalking();
			return;
		}

		if (!Acquire())
		{
			return;
		}

		Vector3 pointer = _baseCamera.ScreenToWorldPoint(_inputPlayer.pointerScreenPosition);
		float x = _target.position.x;
		// One frame's step; when the pointer is nearer than that, the walk ends here.
		float step = _owner.walkSpeed * Time.deltaTime;

		if (Mathf.Abs(pointer.x - x) <= step)
		{
			StopWalking();
		}
		else if (pointer.x < x)
		{
			WalkLeft();
		}
		else
		{
			WalkRight();
		}
	}
}
