/*
 * Surface effect controller for pet steps whose effects also play sounds. Each Effect collects the
 * audio players under its object once, at construction. After the base play attempt it plays them
 * all, but only while some contact is counted and the controller is active. OnEnable retries
 * playing the effects.
 */
using UnityEngine;

namespace Race
{
	public class RacePetStepSurfaceEffectController : BaseSurfaceEffectController<RacePetStepSurfaceEffectController.Effect, RacePetStepSurfaceEffectController>
	{
		public override Effect CreateEffect(GameObject effectObject)
		{
			return new Effect(effectObject, this);
		}

		private void OnEnable()
		{
			TryPlayEffects();
		}

		//---
		// Effect
		//---

		public class Effect : BaseSurfaceEffectController<Effect, RacePetStepSurfaceEffectController>.BaseEffect<RacePetStepSurfaceEffectController>
		{
			private BaseAudioClipPlayer[] _audios;

			public Effect(GameObject gameObject, RacePetStepSurfaceEffectController controller)
				: base(gameObject, controller)
			{
				ExtractAudios(gameObject);
			}

			public override void TryPlay()
			{
				base.TryPlay();

				if (_contactCounter > 0)
				{
					PlayAudios();
				}
			}

			private void PlayAudios()
			{
				if (!_controller._isActive)
				{
					return;
				}
				for (int i = 0, count = _audios.Length; i < count; i++)
				{
					_audios[i].Play();
				}
			}

			private void ExtractAudios(GameObject gameObject)
			{
				// Passing true also finds players on inactive children.
				_audios = gameObject.GetComponentsInChildren<BaseAudioClipPlayer>(true);
			}
		}
	}
}
