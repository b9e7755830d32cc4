/*
 * Ties the race music to track progress. Init stores the loop's authored volume and subscribes to
 * vehicle state changes. Run starts the loop and a coroutine that each frame maps the marker
 * generator's progress through two curves: one scales the loop volume and the other sets the race
 * mixer's scaled effects volume. Crashes and both win states fade the loop out, and
 * CrossFadeLoopToEnd hands over to the end track. Both stop the progress coroutine first so it no
 * longer overwrites the volume.
 */
using UnityEngine;
using UnityEngine.Audio;

using DALRITRO.Utilities;


namespace DDB
{
//===================================================================================================================//
public class DDB_OstController : MonoBehaviour
{
// constants                                                                                                        //
private const float kInitialProgress = 0f;
private const string kScaledEffectsVolumeParam = "ScaledEffectsVolume";

// inspector serialized fields                                                                                      //
[SerializeField] private AudioMixer _raceMixer = null;
[SerializeField] private AudioSource _loop = null, _end = null;
[SerializeField] private float _loopFadeOutDuration = 2f;
[SerializeField] private float _loopToEndFadeDuration = 0.5f;
[SerializeField] private AnimationCurve _loopVolumeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
[SerializeField] private AnimationCurve _mixerVolumeCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);

// publi/private fields                                                                                             //
private BaseVehicleController _vehicle = null;
private ReverseDistanceMarkerGenerator _markerGenerator = null;

private Coroutine _volumesCoroutine = null;
/// <summary>
/// The loop's authored volume, read in Init. The loop curve scales against it, so Init must run
/// before Run or SetVolumesProgress.
/// </summary>
private float _maxLoopVolume;
private bool _isLoopPlaying = false;

// MonoBehaviour's                                                                                                  //
private void OnDestroy()
{
	// Puts the loop and mixer back to their progress-0 values, because the mixer parameter
	// otherwise keeps the last value set.
	SetVolumesProgress(kInitialProgress);
	Unsubscribe();
}

// public methods                                                                                                   //
public void Init(BaseVehicleController vehicle, ReverseDistanceMarkerGenerator markerGenerator)
{
	_vehicle = vehicle;
	_markerGenerator = markerGenerator;
	_maxLoopVolume = _loop.volume;
	Subscribe();
}

public void Run()
{
    SetVolumesProgress(kInitialProgress);
	_loop.Play(); // It will be auto-paused when volume is 0.
	_volumesCoroutine = StartCoroutine(VolumesCoroutine());
}

public void CrossFadeLoopToEnd()
{
	CoroutineUtility.StopCoroutineSafe(this, ref _volumesCoroutine);
	if (_loop.isPlaying)
	{
		_loop.FadeOut(_loopToEndFadeDuration);
	}
	_end.FadeInToSourceVolumeAndUnPause(_loopToEndFadeDuration);
}

// functionality                                                                                                    //
private void FadeOutLoop()
{
	CoroutineUtility.StopCoroutineSafe(this, ref _volumesCoroutine);
	if (_loop.isPlaying)
	{
		_loop.FadeOut(_loopFadeOutDuration);
	}
}

private void SetVolumesProgress(float progress)
{
	// With the default curves, progress 0.5 gives half the loop volume and a mixer ratio of 0.5.
	// That ratio is converted to decibels before it is set on the mixer.
	float loopVolumeRatio = _loopVolumeCurve.Evaluate(progress);
	_loop.volume = _maxLoopVolume * loopVolumeRatio;

	var mixerVolumeRatio = _mixerVolumeCurve.Evaluate(progress);
	var mixerVolume = AudioUtility.VolumeLinearToDecibel(mixerVolumeRatio);
	_raceMixer.SetFloat(kScaledEffectsVolumeParam, mixerVolume);
}

private System.Collections.IEnumerator VolumesCoroutine()
{
	bool isDone = false;
	while (!isDone) // Track monotonous progress while it is not reached 1.
	{
		// Progress is clamped, so a reading above 1 also ends the loop, after full progress has
		// been applied.
		float progress = Mathf.Clamp01(_markerGenerator.progress);
		SetVolumesProgress(progress);
		isDone = progress >= 1f;
		yield return null;
	}
}

// events                                                                                                           //
private void OnVehicleStateChange(VehicleState state)
{
	// A disabled controller ignores state changes, so its loop is not faded.
	if (!enabled) return;

	switch (state)
	{
		case VehicleState.Crashed: // fail
		case VehicleState.BossWinFinalFly: // win beginning
		case VehicleState.BossWinFinished: // win ending
			FadeOutLoop();
			break;
	}
}

// subscriptions                                                                                                    //
private void Subscribe()
{
	_vehicle.onStateChanged += OnVehicleStateChange;
}

private void Unsubscribe()
{
	// Unity's null check also covers a vehicle destroyed before this object.
	if (_vehicle)
	{
		_vehicle.onStateChanged -= OnVehicleStateChange;
	}
}


//===================================================================================================================//
}
}
