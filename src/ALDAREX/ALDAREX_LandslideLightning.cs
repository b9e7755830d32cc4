/*
 * Lightning sprite that follows the camera once Init has cached the camera transform and the
 * surface path generator. Each LateUpdate it samples the path under the camera and places itself
 * heightOffset above that point. SetState fades the sprite in or out with DOTween, or switches at
 * once. Showing starts the frame animator, and hiding stops it after the sprite is turned off.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_LandslideLightning : MonoBehaviour
	{
		#region Constants

		private const float kMinAlpha = 0.0f;
		private const float kMaxAlpha = 1.0f;

		#endregion
		#region Variables

		//	References
		[SerializeField]
		private SpriteRenderer	_sprite			= null;
		[SerializeField]
		private SimpleFrameAnimator _animator	= null;

		[SerializeField]
		private float	_inDuration		= 1.0f;
		[SerializeField]
		private EaseCurve	_inEase		= EaseCurve.Default;
		[SerializeField]
		private float	_inDelay;
		[SerializeField]
		private float	_outDuration	= 1.0f;
		[SerializeField]
		private EaseCurve	_outEase	= EaseCurve.Default;
		[SerializeField]
		private float	_outDelay;
		[SerializeField]
		private float	_heightOffset	= 0.16f;

		private Transform	_transform;
		private Transform	_cameraTransform;
		private bool		_isInited;
		private BasePathGenerator _pathGenerator;

		private Tween		_tween;

		#endregion
		#region Monobehaviour Functions

		private void LateUpdate()
		{
			// Before Init the cached references are unset, so this flag skips tracking.
			if(!_isInited)
				return;

			Vector2 position = _cameraTransform.position;
			// Position updates only when SampleDeep succeeds; otherwise the last placement stays.
			// For example, with the camera at x 12, the sprite sits 0.16 above the surface height
			// there.
			if(_pathGenerator.SampleDeep(ref position, true))
			{
				position.y += _heightOffset;
				_transform.position = position;
			}
		}

		#endregion
		#region Public Functions

		public void Init()
		{
			_transform = transform;
			BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;
			_cameraTransform = raceManager.camera.slave.cameraTransform;
			_pathGenerator = raceManager.worldBuilder.surfacePathGenerator;
			_isInited = true;
		}

		public void SetState(bool state, bool instant = false)
		{
			if(state)
				Enable(instant);
			else
				Disable(instant);
		}

		#endregion
		#region Private Functions

		private void Enable(bool instant)
		{
			// Killing a running fade first stops an unfinished fade-out's OnComplete from
			// disabling the sprite just after it was re-enabled.
			_tween.KillSafe(false);
			
			_sprite.enabled = true;
			_animator.Play();
			
			if(instant)
				_sprite.SetAlpha(kMaxAlpha);
			else
			{
				_tween = _sprite.DOFade(kMaxAlpha, _inDuration).SetEase(_inEase);
				// A delay is applied only when it is positive.
				if(_inDelay > 0.0f)
					_tween.SetDelay(_inDelay);
			}
		}

		private void Disable(bool instant)
		{
			_tween.KillSafe(false);

			if (instant)
			{
				_sprite.enabled = false;
				_sprite.SetAlpha(kMinAlpha);
				_animator.Stop();
			}
			else
			{
				// The sprite and animator stay active through the fade and are switched off only
				// when it completes.
				_tween = _sprite.DOFade(kMinAlpha, _outDuration).SetEase(_outEase).OnComplete(delegate ()
				{
					_sprite.enabled = false;
					_animator.Stop();
				});
				if(_outDelay > 0.0f)
					_tween.SetDelay(_outDelay);
			}
		}

		#endregion
	} 
}
