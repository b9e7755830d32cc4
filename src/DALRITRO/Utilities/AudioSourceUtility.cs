using DG.Tweening;
using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Volume fades of audio sources that start, stop, pause or resume playback, and small play
	/// helpers. Fades run in unscaled time unless ignoreTimeScale is false. A fade out stops or
	/// pauses the source at the end and puts back the volume it started from, so the source keeps
	/// its level for the next play.
	/// </summary>
	public static class AudioSourceUtility
	{
		// Long enough to avoid a click, short enough to sound like a stop.
		private const float kSoftStopDuration = 0.1f;

		/// <summary>
		/// Plays the clip from time seconds at zero volume and raises the volume to volume after
		/// delay seconds.
		/// </summary>
		public static Tween FadeIn(this AudioSource source, float duration, float volume, float delay = 0f, float time = 0f, bool ignoreTimeScale = true)
		{
			source.volume = 0f;
			source.Play();
			source.time = time;
			return source.DOFade(volume, duration).SetDelay(delay).SetUpdate(ignoreTimeScale);
		}

		/// <summary>
		/// Fades in to the volume the source has now.
		/// </summary>
		public static Tween FadeInToSourceVolume(this AudioSource source, float duration, float delay = 0f)
		{
			return source.FadeIn(duration, source.volume, delay);
		}

		/// <summary>
		/// Resumes a paused source (or plays a stopped one) at zero volume and raises the volume.
		/// </summary>
		public static Tween FadeInAndUnPause(this AudioSource source, float duration, float volume, float delay = 0f, bool ignoreTimeScale = true)
		{
			source.volume = 0f;
			source.UnPause();
			if (!source.isPlaying)
			{
				source.Play();
			}
			return source.DOFade(volume, duration).SetDelay(delay).SetUpdate(ignoreTimeScale);
		}

		public static Tween FadeInToSourceVolumeAndUnPause(this AudioSource source, float duration, float delay = 0f)
		{
			return source.FadeInAndUnPause(duration, source.volume, delay);
		}

		/// <summary>
		/// Lowers the volume to zero after delay seconds, then stops the source.
		/// </summary>
		public static Tween FadeOut(this AudioSource source, float duration, float delay = 0f, bool ignoreTimeScale = true)
		{
			float startVolume = source.volume;
			return source.DOFade(0f, duration).SetDelay(delay).SetUpdate(ignoreTimeScale)
				.OnStart(() => startVolume = source.volume)
				.OnComplete(() =>
				{
					source.Stop();
					source.volume = startVolume;
				});
		}

		/// <summary>
		/// Lowers the volume to zero after delay seconds, then pauses the source.
		/// </summary>
		public static Tween FadeOutAndPause(this AudioSource source, float duration, float delay = 0f, bool ignoreTimeScale = true)
		{
			float startVolume = source.volume;
			return source.DOFade(0f, duration).SetDelay(delay).SetUpdate(ignoreTimeScale)
				.OnStart(() => startVolume = source.volume)
				.OnComplete(() =>
				{
					source.Pause();
					source.volume = startVolume;
				});
		}

		/// <summary>
		/// A very short fade out and stop.
		/// </summary>
		public static Tween StopSoftly(this AudioSource source, bool ignoreTimeScale)
		{
			return source.FadeOut(kSoftStopDuration, 0f, ignoreTimeScale);
		}

		public static void PlayIfHasClip(this AudioSource source)
		{
			if (null != source.clip)
			{
				source.Play();
			}
		}

		public static void PlayIfNotPlaying(this AudioSource source)
		{
			if (!source.isPlaying)
			{
				source.Play();
			}
		}

		/// <summary>
		/// Plays one of the clips picked at random; nothing happens when there are none.
		/// </summary>
		public static void PlayRandom(this AudioSource source, AudioClip[] clips)
		{
			if (null == clips || clips.Length == 0)
			{
				return;
			}
			source.clip = clips[Random.Range(0, clips.Length)];
			source.Play();
		}
	}
}
