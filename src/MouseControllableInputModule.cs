using UnityEngine.EventSystems;

/// <summary>
/// Standalone input module whose mouse handling can be switched off (while a gamepad is in use)
/// and forced back on (while the bug report form is open).
/// </summary>
public class MouseControllableInputModule : StandaloneInputModule
{
	public enum ForceState
	{
		None,
		ForceInput,
	}

	private ForceState _forceState = ForceState.None;

	public bool allowMouseInput { get; set; } = true;

	public void SetMouseForceState(ForceState state)
	{
		_forceState = state;
	}

	public override void Process()
	{
		if (!allowMouseInput && _forceState != ForceState.ForceInput)
		{
			return;
		}

		base.Process();
	}
}
