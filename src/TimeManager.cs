/*
 * Owns Time.timeScale and raises onTimeScaleChanged only when the value actually changes. Set
 * saves the current scale on a stack and Restore pops it back, falling back to 1 when the stack is
 * empty. Pause and Unpause leave the stack untouched.
 */
using DALRITRO.Utilities;
using System.Collections.Generic;
using UnityEngine;

public sealed class TimeManager : UnityAutoSingleton<TimeManager, UnityAutoSingleton.ImmortalAspect>
{
	public const float kPausedTimeScale = 0f;
	public const float kNormalTimeScale = 1f;
	private const float kDefaultTimeScale = kNormalTimeScale;
	private const int kInitialStackSize = 16;

	public static event System.Action<float> onTimeScaleChanged;

	private Stack<float> _stack = new Stack<float>(kInitialStackSize);

	public bool isPaused
	{
		get { return kPausedTimeScale == Time.timeScale; }
	}
	public float timeScale
	{
		get { return Time.timeScale; }
		set
		{
			if (value != Time.timeScale)
			{
				Time.timeScale = value;
				onTimeScaleChanged.InvokeSafe(value);
			}
		}
	}

	protected override void InitInternal()
	{
		base.InitInternal();
		// Pushing the starting scale adds one extra Restore. Starting at 1, Set(0.5) pushes 1 and
		// Set(0) pushes 0.5. Three Restores then give 0.5, 1 and 1.
		_stack.Push(Time.timeScale);
	}

	public void Pause()
	{
		timeScale = kPausedTimeScale;
	}

	public void Unpause()
	{
		timeScale = kNormalTimeScale;
	}

	public void Set(float timeScale)
	{
		_stack.Push(Time.timeScale);
		this.timeScale = timeScale;
	}

	public void Restore()
	{
		var prev = Pop();
		timeScale = prev;
	}

	private float Pop()
	{
		if(_stack.Count > 0)
		{
			return _stack.Pop();
		}
		return kDefaultTimeScale;
	}
	private float Peek()
	{
		if(_stack.Count > 0)
		{
			return _stack.Peek();
		}
		return kDefaultTimeScale;
	}
}
