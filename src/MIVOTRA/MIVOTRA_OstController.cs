/*
 * Adds a mode to the race audio controller. In Intro mode, Run sets the mixer's scaled effects
 * volume to 0 and then fades it to 1 after a delay. In Usual mode, the default, Run only does the
 * base work, so the mode must be set before Run.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace MIVOTRA
{
	public class MIVOTRA_OstController : UsualRaceAudioContoller
	{
		#region Nested types

		public enum Mode
		{
			Intro, Usual
		}

		#endregion



		#region Constants

		private const float kMinVolume = 0f;
		private const float kMaxVolume = 1f;
		private const string kScaledEffectsVolumeParam = "ScaledEffectsVolume";

		#endregion



		#region Fields

		[HeaderAttribute("MIVOTRA Spec."), SerializeField]
		private float _mixerFadeOutDelay = 1f;
		[SerializeField]
		private float _mixerFadeOutDuration = 5f;

		private Mode _mode = Mode.Usual;

		private DG.Tweening.Tween _mixerTween;

		#endregion



		#region Properties

		public Mode mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		#endregion


		#region Methods

		public override void Run()
		{
			base.Run();

			if (_mode == Mode.Intro)
			{
				AudioMixerUtility.SetVolume(_raceMixer, kScaledEffectsVolumeParam, kMinVolume);
				// The tween is stored in _mixerTween through ref. With the default fields the
				// volume stays at 0 for 1 s and then rises linearly to 1 over 5 s.
				AudioMixerUtility.FadeVolume
				(
					_raceMixer, kScaledEffectsVolumeParam, ref _mixerTween,
					kMaxVolume, _mixerFadeOutDuration, _mixerFadeOutDelay,
					false, DG.Tweening.Ease.Linear
				);
			}
		}

		#endregion
	}
}
