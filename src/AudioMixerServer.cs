using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the master volume of a mixer, in linear 0..1 terms, directly or with a tween. Scenes are
/// left with the volume faded out, so once subscribed the server restores full volume whenever a
/// scene has loaded.
/// </summary>
public class AudioMixerServer
{
	private const string kMasterVolumeParam = "MasterVolume";
	/// <summary>
	/// Linear volumes at or below this are written as silence.
	/// </summary>
	private const float kMinLinearVolume = 0.0001f;
	private const float kSilenceDecibel = -80f;

	private AudioMixer _mixer;
	private Tween _masterVolumeTween;
	private float _masterVolume = 1f;

	public AudioMixerServer(AudioMixer mixer)
	{
		_mixer = mixer;
	}

	/// <summary>
	/// Setting it stops a running fade.
	/// </summary>
	public float masterVolume
	{
		get { return _masterVolume; }
		set
		{
			KillTween();
			SetMasterVolume(value);
		}
	}

	/// <summary>
	/// A new fade replaces one still running.
	/// </summary>
	public void FadeMasterVolume(float volume, float duration, float delay = 0f, bool isIndependentUpdate = false, Ease ease = Ease.Linear)
	{
		KillTween();
		_masterVolumeTween = DOTween.To(() => masterVolume, SetMasterVolume, volume, duration)
			.SetDelay(delay)
			.SetEase(ease)
			.SetUpdate(isIndependentUpdate);
	}

	public void Subscribe()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	public void Unsubscribe()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	/// <summary>
	/// Stops any fade and sets the master volume back to full.
	/// </summary>
	public void Refresh()
	{
		masterVolume = 1f;
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Refresh();
	}

	private void SetMasterVolume(float volume)
	{
		_masterVolume = volume;
		_mixer.SetFloat(kMasterVolumeParam, LinearToDecibel(volume));
	}

	private void KillTween()
	{
		if (_masterVolumeTween != null)
		{
			_masterVolumeTween.Kill();
			_masterVolumeTween = null;
		}
	}

	private static float LinearToDecibel(float linear)
	{
		if (linear <= kMinLinearVolume)
		{
			return kSilenceDecibel;
		}

		return 20f * Mathf.Log10(linear);
	}
}
