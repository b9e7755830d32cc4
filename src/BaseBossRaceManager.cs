/*
 * Shared start and teardown for boss races. After the base start, it fades the eclipse out if a
 * start preset is set and shows the leave-race button, which is hidden again on destroy.
 */
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseBossRaceManager : BaseRaceManager
{
	protected const float kInventoryBagShowDelay = 1f;

	[SerializeField, Optional] private EclipsePreset _startEclipsePreset;

	protected override void StartInternal()
	{
		base.StartInternal();

		FadeEclipseOut();

		RaceHelper.ShowLeaveRaceButton();
	}

	protected override void OnDestroyInternal()
	{
		base.OnDestroyInternal();

		RaceHelper.HideLeaveRaceButton();
	}

	/// <summary>
	/// Opens the race inventory bag once delay seconds have passed, using a coroutine on this
	/// object.
	/// </summary>
	protected void ShowBagAfterDelay(float delay)
	{
		CoroutineUtility.Invoke(this, () => RaceInventory.I.ShowBag(), delay);
	}

	private void FadeEclipseOut()
	{
		if (null != _startEclipsePreset)
		{
			EclipseHelper.Fade(_eclipse, _startEclipsePreset);
		}
	}
}
