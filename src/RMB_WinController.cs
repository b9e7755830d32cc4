using UnityEngine;

/// <summary>
/// Win is triggered by the last distance marker: the eye boss is over and the win sequence runs.
/// </summary>
public class RMB_WinController : BossWinController
{
	private EyeBoss _boss;

	private void OnDestroy()
	{
		Unsubscribe();
	}

	public void Init(EyeBoss boss)
	{
		_boss = boss;

		InitInternal();
		// Subscribes to a static event, so OnDestroy must unsubscribe to drop this reference.
		Subscribe();
	}

	private void OnMarkerPass(int index, int total, float actualDistance)
	{
		// Markers are numbered from zero, so the last one is total - 1.
		if (index == total - 1)
		{
			Run();
		}
	}

	private void Subscribe()
	{
		BaseDistanceMarker.onPass += OnMarkerPass;
	}

	private void Unsubscribe()
	{
		BaseDistanceMarker.onPass -= OnMarkerPass;
	}
}
