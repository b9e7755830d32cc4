// Stand-in for the library's audio module: shortcut tweens on audio sources and mixer parameters.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Audio;

namespace DG.Tweening
{
	public static class DOTweenModuleAudio
	{
		/// <summary>
		/// These shortcuts return NoOptions tweeners here, where the library's audio shortcuts
		/// return FloatOptions tweeners.
		/// </summary>
		public static TweenerCore<float, float, NoOptions> DOFade(this AudioSource target, float endValue, float duration)
		{
			if (endValue < 0f)
			{
				endValue = 0f;
			}
			else if (endValue > 1f)
			{
				endValue = 1f;
			}
			return DOTween.To(() => target.volume, x => target.volume = x, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<float, float, NoOptions> DOPitch(this AudioSource target, float endValue, float duration)
		{
			return DOTween.To(() => target.pitch, x => target.pitch = x, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<float, float, NoOptions> DOSetFloat(this AudioMixer target, string floatName, float endValue, float duration)
		{
			return DOTween.To(() =>
			{
				float current;
				target.GetFloat(floatName, out current);
				return current;
			}, x => target.SetFloat(floatName, x), endValue, duration).WithTarget(target);
		}
	}
}
