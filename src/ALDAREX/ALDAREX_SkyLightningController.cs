/*
 * Plays random lightning flashes on the sky sprite's shared material and, if a post-process volume
 * is set, on that volume's weight. A coroutine started in Awake loops for as long as the component
 * lives. While state is false it waits one frame at a time. While state is true it picks a flash
 * from the preset by probability, waits the flash's delay before, plays its curve over a random
 * duration, then waits its delay after. Stages turn it on through state, and OnDestroy stops the
 * coroutine and sets the force back to 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DALRITRO.Utilities;

namespace ALDAREX
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class ALDAREX_SkyLightningController : MonoBehaviour
	{
		#region Fields

		private static readonly int kLightningForcePropID = Shader.PropertyToID("_LightningForce");
		private const float kMaterialMinForce = 0f;
		private const float kMaterialMaxForce = 1f;

		[SerializeField] private ALDAREX_SkyLightningPreset _preset;
		[SerializeField, Optional] private PostProcessVolume _volume;

		private Material _material;
		private Coroutine _coroutine;

		private bool _state;

		#endregion



		#region Properties

		public bool state
		{
			get { return _state; }
			set { _state = value; }
		}

		#endregion



		#region Behaviour Callbacks

		private void Awake()
		{
			SpriteRenderer renderer = GetComponent<SpriteRenderer>();
			_material = renderer.sharedMaterial;

			_coroutine = StartCoroutine(LightningCoroutine());
		}

		private void OnDestroy()
		{
			CoroutineUtility.StopCoroutineSafe(this, ref _coroutine);
			ResetMaterials();
		}

		#endregion



		#region Methods

		private IEnumerator LightningCoroutine()
		{
			ALDAREX_SkyLightningPreset.Flash[] flashes = _preset.flashes;

			while (true)
			{
				if (_state)
				{
					ALDAREX_SkyLightningPreset.Flash flash = RandomUtility.GetItemByProbabilities(flashes);
					// state is checked only at the top of the loop, so a flash that has started
					// runs to the end, including both waits.
					yield return new WaitForSeconds(flash.delayBefore.Random());

					AnimationCurve curve = flash.curve;
					float duration = flash.duration.Random();

					float time = 0f;
					while (time <= duration)
					{
						float dt = Mathf.Clamp01(time / duration);
						float force = curve.Evaluate(dt);
						_material.SetFloat(kLightningForcePropID, force);
						if (_volume != null)
						{
							// The volume weight follows the same curve value as the material
							// force.
							_volume.weight = force;
						}

						time += Time.deltaTime;

						yield return null;
					}

					yield return new WaitForSeconds(flash.delayAfter.Random());
				}
				else
				{
					yield return null;
				}
			}
		}

		private void ResetMaterials()
		{
			_material.SetFloat(kLightningForcePropID, kMaterialMinForce);
		}

		#endregion
	}
}
