using UnityEngine;

/// <summary>
/// Walks the character while left or right is held. A press first only turns the character; the
/// walk itself starts once the press has lasted the delay, so a short tap turns in place.
/// </summary>
public abstract class BasePressWalkController : BaseWalkController
{
	private const float kDefaultDelayDuration = 0.1f;

	protected enum Delay
	{
		None,
		Waiting,
		Ready,
	}

	[SerializeField]
	private float _delayDuration = kDefaultDelayDuration;

	protected Delay _delay;

	private float _delayTime;
	private int _direction;

	protected virtual void Update()
	{
		if (null == _inputPlayer)
		{
			return;
		}

		bool left = _inputPlayer.leftHeld;
		bool right = _inputPlayer.rightHeld;

		// Neither or both held: no walk.
		if (left == right)
		{
			CancelWalking();
			return;
		}

		if (!Acquire())
		{
			return;
		}

		int direction = left ? -1 : 1;
		UpdateDelay(direction);

		if (left)
		{
			WalkLeft();
		}
		else
		{
			WalkRight();
		}
	}

	protected override void WalkLeft()
	{
		FlipLeft();
		if (Delay.Ready == _delay)
		{
			base.WalkLeft();
		}
	}

	protected override void WalkRight()
	{
		FlipRight();
		if (Delay.Ready == _delay)
		{
			base.WalkRight();
		}
	}

	protected override void StopWalking()
	{
		base.StopWalking();
		_delay = Delay.None;
		_direction = 0;
	}

	/// <summary>
	/// A new press or a change of direction restarts the delay.
	/// </summary>
	private void UpdateDelay(int direction)
	{
		if (Delay.None == _delay || direction != _direction)
		{
			_direction = direction;
			_delayTime = 0f;
			_delay = _delayDuration > 0f ? Delay.Waiting : Delay.Ready;
			return;
		}

		if (Delay.Waiting == _delay)
		{
			_delayTime += Time.deltaTime;
			if (_delayTime >= _delayDuration)
			{
				_delay = Delay.Ready;
			}
		}
	}
}
