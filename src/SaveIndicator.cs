using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// The "saving" mark. Show keeps it up for a minimum time in real time, so it stays readable
/// even when the save itself is instant; wait lets a coroutine hold on until it is down again.
/// </summary>
public class SaveIndicator : UnityAutoSingleton<SaveIndicator, UnityAutoSingleton.ImmortalAspect>
{
	[SerializeField]
	private float _duration = 1.0f;

	[SerializeField, Optional]
	private CanvasGroup _canvasGroup;

	private float _timeLeft;
	private Wait _wait;

	private bool isShown { get { return _timeLeft > 0.0f; } }

	public Wait wait { get { return _wait; } }

	private SaveIndicator()
	{
		_wait = new Wait(this);
	}

	protected override void InitInternal()
	{
		SetVisible(false);
	}

	/// <summary>
	/// Writes the progress and shows the mark; showing again while shown restarts the time.
	/// </summary>
	public void Show()
	{
		SaveManager.I.Save(true);
		_timeLeft = _duration;
		SetVisible(true);
	}

	private void Update()
	{
		if (_timeLeft <= 0.0f)
		{
			return;
		}

		// Unscaled, since the game time may be stopped while the menu is open.
		_timeLeft -= Time.unscaledDeltaTime;
		if (_timeLeft <= 0.0f)
		{
			_timeLeft = 0.0f;
			SetVisible(false);
		}
	}

	private void SetVisible(bool visible)
	{
		if (null != _canvasGroup)
		{
			_canvasGroup.alpha = visible ? 1.0f : 0.0f;
		}
	}

	/// <summary>
	/// Keeps waiting while the indicator is shown.
	/// </summary>
	public class Wait : CustomYieldInstruction
	{
		private readonly SaveIndicator _owner;

		public Wait(SaveIndicator owner)
		{
			_owner = owner;
		}

		public override bool keepWaiting
		{
			get { return _owner.isShown; }
		}
	}
}
