/*
 * Start sequence for ordinary races. After the base start, it initialises and runs the optional
 * audio controller with the vehicle, fades the eclipse out with its start preset and shows the
 * leave-race button. The race UI appears one second later; the button is hidden on destroy.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class BaseUsualRaceManager : BaseRaceManager
{
	private const float kUIShowDelay = 1f;

	[SerializeField] private EclipsePreset _startEclipsePreset;

	protected override void StartInternal()
	{
		base.StartInternal();

		InitAudioController();

		FadeEclipseOut();

		RaceHelper.ShowLeaveRaceButton();

		CoroutineUtility.Invoke(this, () =>
		{
			_uiController.ShowUI();
		}, kUIShowDelay);
	}

	protected override void OnDestroyInternal()
	{
		base.OnDestroyInternal();

		RaceHelper.HideLeaveRaceButton();
	}

	private void InitAudioController()
	{
		if (null != _audioController)
		{
			_audioController.Init(_vehicle);
			_audioController.Run();
		}
	}

	private void FadeEclipseOut()
	{
		EclipseHelper.Fade(_eclipse, _startEclipsePreset);
	}
}
