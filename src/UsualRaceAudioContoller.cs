/*
 * Plays race ambience and soundtrack for one vehicle and reacts to its state changes. Init must
 * precede Run because it stores the vehicle and subscribes; OnDestroy unsubscribes. Run starts the
 * ambience and, unless the active slot marks a new biome, starts the loop: scheduled on the DSP
 * clock to begin as the optional intro clip ends, or at once when there is no intro. A crash fades
 * the loop quickly and may play the ending clip. Boosting, death and finishing fade it over
 * _ostLoopFadeDuration.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

public class UsualRaceAudioContoller : BaseRaceAudioController
{
	protected const float kOstLoopToEndFadeDuration = 0.1f;

	[SerializeField]
	protected AudioSource _ambience = null;

	[SerializeField]
	[Optional]
	protected AudioSource _ostStart = null;

	[SerializeField]
	protected Race.ReschedulableAudioPlayer _ostLoop = null;

	[SerializeField]
	protected AudioSource _ostEnd = null;

	[SerializeField]
	protected float _ostLoopFadeDuration = 1f;

	protected BaseVehicleController _vehicle = null;

	private void OnDestroy()
	{
		Unsubscribe();
	}

	public override void Init(BaseVehicleController vehicle)
	{
		_vehicle = vehicle;
		Subscribe();
	}

	public override void Run()
	{
		_ambience.Play();

		if(!SaveManager.I.activeSlot.isNewBiome)
		{
			bool ostStartPlayed = false;
			if(null != _ostStart)
			{
				AudioClip ostStartClip = _ostStart.clip;
				if(null != ostStartClip)
				{
					ostStartPlayed = true;
					// Example: a 4.5 s intro started at dspTime 10.0 schedules the loop for 14.5,
					// so the two join without a gap.
					double ostStartLoopLength = ostStartClip.GetPreciseLength();
					double ostStartLoopTime = AudioSettings.dspTime + ostStartLoopLength;
					PlayOstLoop(ostStartLoopTime);
					_ostStart.Play();
				}
			}

			if(!ostStartPlayed)
			{
				PlayOstLoop();
			}
		}
	}

	private void PlayOstLoop(double time = -1)
	{
		// The negative default means play now; zero or more is an absolute DSP time.
		if(time >= 0)
		{
			_ostLoop.PlayScheduled(time);
		}
		else
		{
			_ostLoop.source.Play();
		}
	}

	private void FadeOst()
	{
		_ostLoop.source.DOFade(0f, _ostLoopFadeDuration);
	}

	private void FadeOstToEnd()
	{
		if(_ostEnd != null)
		{
			AudioSource ostLoop = _ostLoop.source;
			ostLoop.DOFade(0f, kOstLoopToEndFadeDuration);
			// The ending clip plays only if the loop is actually playing, not merely scheduled
			// behind the intro.
			if(ostLoop.isPlaying && !_ostLoop.isScheduled)
			{
				_ostEnd.Play();
			}
		}
	}

	private void OnVehicleStateChange(VehicleState state)
	{
		// A disabled component ignores state changes while it is still subscribed.
		if(!enabled)
		{
			return;
		}

		switch(state)
		{
			// States not listed here leave the soundtrack untouched.
			case VehicleState.Crashed: FadeOstToEnd(); break;

			case VehicleState.Boosting:
			case VehicleState.Dead:
			case VehicleState.Finish: FadeOst(); break;
		}
	}

	private void Subscribe()
	{
		_vehicle.onStateChanged += OnVehicleStateChange;
	}

	private void Unsubscribe()
	{
		if(_vehicle != null)
		{
			_vehicle.onStateChanged -= OnVehicleStateChange;
		}
	}
}
