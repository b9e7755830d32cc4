/*
 * Drives the race theme volume through the exposed mixer parameter kThemesVolumeParam, either set
 * at once or faded with a DOTween tween, while subclasses supply Init and Run. Both paths convert
 * a linear volume to decibels first. Each path kills the tween held in _themesVolumeTween before
 * acting, so only the latest request controls the parameter. Without a mixer both calls do
 * nothing.
 */
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;
using DALRITRO.Utilities;

public abstract class BaseRaceAudioController : MonoBehaviour
{
	private const string kThemesVolumeParam = "RaceThemesVolume";

	[SerializeField]
	protected AudioMixer _raceMixer = null;

	[SerializeField]
	[Optional]
	protected AudioMixerController _mixerController = null;

	private Tween _themesVolumeTween = null;

	public AudioMixerController mixerController => _mixerController;

	public abstract void Init(BaseVehicleController vehicle);
	public abstract void Run();

	public void SetThemesVolume(float linearVolume)
	{
		if(null == _raceMixer)
		{
			return;
		}

		// Killing the running fade first stops its next update from overwriting the value set
		// below.
		_themesVolumeTween.KillSafe(false);
		float decibel = AudioUtility.VolumeLinearToDecibel(linearVolume);
		_raceMixer.SetFloat(kThemesVolumeParam, decibel);
	}

	public void FadeThemesVolume(float endLinearVolume, float duration, float delay = 0f, bool isIndependentUpdate = false)
	{ 
		if(null == _raceMixer)
		{
			return;
		}

		float endDecibelValue = AudioUtility.VolumeLinearToDecibel(endLinearVolume);
		// The previous fade is killed before the new tween is stored, so two fades never fight
		// over the parameter.
		_themesVolumeTween.KillSafe(false);
		_themesVolumeTween = _raceMixer.DOSetFloat(kThemesVolumeParam, endDecibelValue, duration)
			.SetEase(Ease.Linear)
			.SetDelay(delay)
			.SetUpdate(isIndependentUpdate);
	}
}
