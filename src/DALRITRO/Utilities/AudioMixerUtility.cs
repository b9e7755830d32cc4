using DG.Tweening;
using UnityEngine.Audio;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Sets and fades exposed mixer volume parameters given as linear volumes (0 to 1).
	/// </summary>
	public static class AudioMixerUtility
	{
		public static void SetVolume(AudioMixer mixer, string parameter, float linearVolume)
		{
			mixer.SetFloat(parameter, AudioUtility.VolumeLinearToDecibel(linearVolume));
		}

		/// <summary>
		/// A tween of the parameter from its current level to linearVolume.
		/// </summary>
		public static Tween FadeVolume(this AudioMixer mixer, string parameter, float linearVolume, float duration)
		{
			return mixer.DOSetFloat(parameter, AudioUtility.VolumeLinearToDecibel(linearVolume), duration);
		}

		/// <summary>
		/// Kills the fade held in tween and starts a new one there, so only one fade of the
		/// parameter runs at a time.
		/// </summary>
		public static void FadeVolume(AudioMixer mixer, string parameter, ref Tween tween, float linearVolume, float duration, float delay = 0f, bool isIndependentUpdate = false, Ease ease = Ease.Linear)
		{
			if (null != tween)
			{
				tween.Kill();
			}
			tween = mixer.FadeVolume(parameter, linearVolume, duration)
				.SetDelay(delay)
				.SetUpdate(isIndependentUpdate)
				.SetEase(ease);
		}
	}
}
