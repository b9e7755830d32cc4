using System;
using DALRITRO.Utilities;

/// <summary>
/// Survives scene loads and keeps where the companion is between scenes: present, absent, or
/// fading in or out. The scene's coop handler drives it.
/// </summary>
public sealed class BroManager : UnityAutoSingleton<BroManager, UnityAutoSingleton.ImmortalAspect>
{
	public event Action<BroState> onStateChanged;

	private BroState _state = BroState.Inactive;

	/// <summary>
	/// Setting the same state again raises nothing.
	/// </summary>
	public BroState state
	{
		get { return _state; }
		set
		{
			if (_state == value)
			{
				return;
			}

			_state = value;

			onStateChanged.InvokeSafe(_state);
		}
	}
}
