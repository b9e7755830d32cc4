/*
 * Animates one feather projectile through three DOTween phases. Prepare moves it from the start
 * placeholder's local pose to the end placeholder's pose and fades in the soft sprite. Shoot
 * squashes it and swaps in the sharp sprite. ShootInternal then launches it toward a point sampled
 * on the surface path. Init must run first: it caches transforms, wires the damager callbacks and
 * calls Refresh, which restores the start pose, hides the visuals and kills every tween so the
 * feather can be reused. Within this class the damager is only switched on at launch, and a
 * propeller-shield hit swaps the visuals to the bald sprite.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_Feather : MonoBehaviour
	{
		#region Constants

		private const float kMinAlpha = 0.0f;
		private const float kMaxAlpha = 1.0f;

		#endregion
		#region Variables

		[SerializeField]
		private Transform				_root			= null;
		[SerializeField]
		private SpriteRenderer			_softSprite		= null;
		[SerializeField]
		private SpriteRenderer			_sharpSprite	= null;
		[SerializeField]
		private SpriteRenderer			_baldSprite		= null;
		[SerializeField]
		private ParticleSystem			_trailParticles	= null;
		[SerializeField]
		private ParticleSystem			_safeParticles	= null;
		[SerializeField]
		private ALDAREX_FeatherDamager		_damager		= null;
		[SerializeField]
		private ALDAREX_FeatherPreset		_preset			= null;

		private Transform				_transform			= null;
		private Transform				_startPlaceholder	= null;
		private Transform				_endPlaceholder		= null;
		private Transform				_relativeRoot		= null;
		private Transform				_absoluteRoot		= null;
		private BasePathGenerator		_surfacePathGenerator;

		private Tween					_horizontalTween	= null;
		private Tween					_vericalTween		= null;
		private Tween					_angleTween			= null;
		private Tween					_alphaTween			= null;
		private Tween					_scaleTween			= null;
		private Tween					_shotXTween			= null;
		private Tween					_shotYTween			= null;
		private Tween					_shotATween			= null;
		private Tween					_shotSequence		= null;

		#endregion
		#region Public Functions

		public void Init(Transform relativeRoot, Transform absoluteRoot, Transform startPlaceholder, Transform endPlaceholder, Action onVehicleHit)
		{
			_transform			= transform;
			_relativeRoot		= relativeRoot;
			_absoluteRoot		= absoluteRoot;
			_startPlaceholder	= startPlaceholder;
			_endPlaceholder		= endPlaceholder;
			_damager.Init(onVehicleHit, OnPropellerHit);
			// Shared surface path generator; ShootInternal samples it to find where the shot
			// lands.
			_surfacePathGenerator = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder.surfacePathGenerator;
			// Ending Init with Refresh makes a new feather start hidden at the start placeholder
			// with its collider off.
			Refresh();
		}

		public void DisableDamager()
		{
			_damager.state = false;
		}

		public void Refresh()
		{
			_damager.state	= false;
			// ShootInternal reparents the feather under the absolute root, so it must return under
			// the relative root before local pose values are applied.
			_transform.SetParent(_relativeRoot);
			//	Move
			_transform.localPosition	= _startPlaceholder.localPosition;
			_transform.localRotation	= _startPlaceholder.localRotation;
			// Scale is set on _root rather than _transform because Prepare and Shoot tween _root's
			// scale.
			_root.localScale			= _startPlaceholder.localScale;

			//	Hide
			_softSprite.SetAlpha(kMinAlpha);
			_softSprite.enabled		= false;
			_sharpSprite.enabled	= false;
			_baldSprite.enabled		= false;
			_trailParticles.Stop();
			_safeParticles.Stop();

			//	Kill tweens
			_horizontalTween.KillSafe(false);
			_vericalTween.KillSafe(false);
			_angleTween.KillSafe(false);
			_alphaTween.KillSafe(false);
			_scaleTween.KillSafe(false);
			_shotXTween.KillSafe(false);
			_shotYTween.KillSafe(false);
			_shotATween.KillSafe(false);
			_shotSequence.KillSafe(false);
		}

		public void Prepare(int index, TweenCallback onComplete = null)
		{
			Vector3 prepareTargetPosition	= _endPlaceholder.localPosition;
			Quaternion prepareTargetAngle	= _endPlaceholder.localRotation;
			Vector3 prepareTargetScale		= _endPlaceholder.localScale;
			EaseCurve prepareHEase			= _preset.prepareHorizontalEase;
			EaseCurve prepareVEase			= _preset.prepareVerticalEase;
			EaseCurve prepareAEase			= _preset.prepareAngleEase;
			EaseCurve prepareAlphaEase		= _preset.prepareAlphaEase;
			EaseCurve prepareScaleEase		= _preset.prepareScaleEase;
			float prepareDuration			= _preset.prepareDuration;
			// The stagger grows with the index. For example, index 3 with prepareDelay 0.25 makes
			// all five tweens wait 0.75 s.
			float prepareDelay				= index * _preset.prepareDelay;

			_horizontalTween	= _transform.DOLocalMoveX(prepareTargetPosition.x, prepareDuration).SetEase(prepareHEase).SetDelay(prepareDelay);
			_vericalTween		= _transform.DOLocalMoveY(prepareTargetPosition.y, prepareDuration).SetEase(prepareVEase).SetDelay(prepareDelay);
			_angleTween			= _transform.DOLocalRotateQuaternion(prepareTargetAngle, prepareDuration).SetEase(prepareAEase).SetDelay(prepareDelay);
			// The soft sprite is enabled only when the delayed fade actually starts, so staggered
			// feathers appear one after another.
			_alphaTween			= _softSprite.DOFade(kMaxAlpha, prepareDuration).SetEase(prepareAlphaEase).SetDelay(prepareDelay).OnStart(() => _softSprite.enabled = true);
			_scaleTween			= _root.DOScale(prepareTargetScale, prepareDuration).SetEase(prepareScaleEase).SetDelay(prepareDelay);

			if (null != onComplete)
			{
				// All five tweens share the same duration and delay, so hanging the callback on
				// the scale tween fires it when the whole prepare animation ends.
				_scaleTween.OnComplete(onComplete);
			}
		}
		
		public void Shoot(int index, float speed, Action onStart = null)
		{
			// The squash target is relative to the current X scale. A root at 1.0 with
			// preshotScale 0.707 narrows to 0.707.
			float scale		= _root.localScale.x * _preset.preshotScale;
			float preshotD	= _preset.preshotDuration;
			// Time of the sprite swap. With the defaults, 0.1 × 0.4 = 0.04 s into the sequence.
			float trigger	= preshotD * _preset.preshotDelayFactor;
			// Launch time. For example, index 2 with shotDelay 0.05 and preshotDuration 0.1 gives
			// 0.2 s, so every launch comes after the squash and is staggered by index.
			float delay		= index * _preset.shotDelay + preshotD;
			EaseCurve ease	= _preset.preshotEase;

			_scaleTween = _root.DOScaleX(scale, preshotD).SetEase(ease);

			// The sequence holds only callbacks. Its length is the later of the two insertion
			// times.
			_shotSequence = DOTween.Sequence().InsertCallback(trigger, delegate
			{
				_softSprite.enabled		= false;
				_sharpSprite.enabled	= true;

			}).InsertCallback(delay, () => ShootInternal(speed, onStart));
		}

		#endregion
		#region Private Functions

		private void ShootInternal(float speed, Action onStart = null)
		{
			EaseCurve horizontalEase		= _preset.shotEase;
			EaseCurve angleEase				= _preset.shotAngleEase;
			Quaternion targetAngle			= _preset.shotRotation;
			float d							= _preset.shotDuration;
			// Horizontal travel distance. At speed 20 with shotDuration 0.25, the feather lands 5
			// units ahead.
			float dX						= speed * d;
			// One frame's worth of travel, applied along local X after reparenting.
			float delta						= speed * Time.deltaTime;
			Vector2 pathPosition			= _transform.position;
			pathPosition.x					+= dX;
			// SampleDeep rewrites pathPosition in place. The resulting X and Y become the
			// world-space targets of the shot.
			_surfacePathGenerator.SampleDeep(ref pathPosition, true);

			// X moves linearly while Y follows the preset ease, so the path to the surface point
			// curves.
			_shotXTween = _transform.DOMoveX(pathPosition.x, d).SetEase(Ease.Linear);
			_shotYTween = _transform.DOMoveY(pathPosition.y, d).SetEase(horizontalEase);
			// shotRotation draws a new random tilt on each read, so each shot gets its own angle.
			_shotATween	= _transform.DOLocalRotateQuaternion(targetAngle, d).SetEase(angleEase);

			onStart.InvokeSafe();

			// Passing true keeps the current world pose, so from here on the feather no longer
			// follows the relative root.
			_transform.SetParent(_absoluteRoot, true);
			_transform.Translate(delta, 0f, 0f);
			// The collider is enabled only now, so a feather cannot deal damage during the prepare
			// or pre-shot phases.
			_damager.state = true;
			_trailParticles.Play();
		}

		private void OnPropellerHit()
		{
			// Bursts the particle system's whole maxParticles budget in a single emit.
			_safeParticles.Emit(_safeParticles.main.maxParticles);
			_baldSprite.enabled		= true;
			_softSprite.enabled		= false;
			_sharpSprite.enabled	= false;
		}

		#endregion
	}
} 
