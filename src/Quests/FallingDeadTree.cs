/*
 * Controls a falling-tree visual that Init moves onto a named camera parallax layer and hides
 * until needed. Fall activates it at a position, fires the Fall animator trigger and plays audio.
 * ResetState fires Reset and hides it, but only when it is active. AnimEvent_GroundHit shakes the
 * race camera with the preset's fall shaker.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Animations;

namespace Quests
{
	public class FallingDeadTree : MonoBehaviour
	{   
		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private AudioSource _fallAudio;
		[SerializeField]
		private string _parallaxLayerKey;
		
		private Transform _transform;
		private GameObject _gameObject;
		private DeadTreePreset _preset;
		private WunderCameraExtra.WunderCameraParallaxLayer _layer;

		private static readonly int kFallTriggerHash = Animator.StringToHash("Fall");
		private static readonly int kResetTriggerHash = Animator.StringToHash("Reset");

		public void Init(DeadTreePreset preset)
		{
			_preset = preset;

			CaptureComponents();
			Setup();
		}
		public void Fall(Vector3 position)
		{
			_gameObject.SetActive(true);
			_transform.position = position;
			_animator.SetTrigger(kFallTriggerHash);
			_fallAudio.Play();
		}
		public void ResetState()
		{
			// An inactive tree is left untouched, so no Reset trigger is queued on it.
			if (_gameObject.activeInHierarchy)
			{
				_animator.SetTrigger(kResetTriggerHash);
				_gameObject.SetActive(false);
			}
		}

		private void CaptureComponents()
		{
			_transform = transform;
			_gameObject = gameObject;
		}
		private void Setup()
		{
			var camera = UnitySemiSingleton<BaseRaceManager>.I.cameraParallax;

			_layer = camera[_parallaxLayerKey];

			// If no layer matches the key, the tree is neither reparented nor hidden.
			if (null == _layer)
			{
				return;
			}
			
			_transform.SetParent(_layer.transform);

			gameObject.SetActive(false);
		}

		private void AnimEvent_GroundHit()
		{
			UnitySemiSingleton<BaseRaceManager>.I.camera.shaker.Shake(_preset.fallShakerPreset, false);
		}
	}
}
