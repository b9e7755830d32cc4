/*
 * Runs the green crow attack, which is a ground wave of pieces placed along the surface path,
 * followed by a damager that travels through the same points. RunInternal tweens a camera target's
 * influence in and starts the coroutine. The coroutine waits for the ready behaviour, waits for
 * the vehicle to land, triggers the finish animation and waits for the ground-hit behaviour. It
 * then runs the wave, waits _postWaveDelay and calls Stop, and StopInternal tweens the influence
 * back to zero. Init must run first, because it caches the race manager's vehicle and path
 * generator, builds the pieces from the preset and registers the camera target.
 */
using UnityEngine;
using System;
using System.Collections;
using DALRITRO.Utilities;
using WunderCameraExtra;
using DG.Tweening;
using System.Diagnostics;

namespace ALDAREX {

	public class CrowHitWaveAttack : BaseCrowAttack {

		#region Unity Inspector

		[SerializeField]
		private ALDAREX_HitWavePiece _piecePrefab;

		[SerializeField]
		private Transform _beakTipRoot;

		[SerializeField]
		private ALDAREX_HitWaveDamager _damager;

		[SerializeField]
		private float _postWaveDelay = 2f;

		[SerializeField]
		private ALDAREX_HitWavePreset _preset;

		#endregion Unity Inspector

		#region Private Fields

		private BaseVehicleController _vehicle;
		private BasePathGenerator _surfacePathGenerator;

		private ALDAREX_HitWavePiece[] _pieces;
		private Vector3[] _piecePositions;
		private Transform[] _pieceTransforms;
		private Transform _damagerTransform;

		private TransformFollowerTarget _followerTarget;
		private Tween _followerTween;

		private bool _isGroundHit;
		private bool _isReady;

		private static readonly int kAttackGreenTriggerHash = Animator.StringToHash("AttackGreen");
		private static readonly int kFinishGreenTriggerHash = Animator.StringToHash("FinishGreen");

		#endregion Private Fields

		#region BaseCrowAttack

		public override void Init(ALDAREX_Crow owner, Action<CrowAttackType> onMiss) {
			base.Init(owner, onMiss);

			InitInternal();
			InitPieces();
			InitCamera();
			InitStateMachineBehaviours();
		}

		protected override void RunInternal() {
			float influence = _preset.cameraTargetInfluence;
			float duration = _preset.cameraTargetInDuration;
			float delay = _preset.cameraTargetInDelay;

			TweenFollowerInfluence(influence, duration, delay);

			StartCoroutine(RunCoroutine());
		}

		protected override void StopInternal() {
			float duration = _preset.cameraTargetOutDuration;
			float delay = _preset.cameraTargetOutDelay;

			TweenFollowerInfluence(0f, duration, delay);
		}

		#endregion BaseCrowAttack

		#region Protected Methods

		protected override void InitType() {
			_type = CrowAttackType.Green;
		}

		#endregion Protected Methods

		#region Private Methods

		private void InitInternal() {
			_damagerTransform = _damager.transform;
			_damager.Init(OnVehicleHit);

			// The vehicle and the surface path generator are read once here and reused on every
			// run.
			BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;
			_vehicle = raceManager.vehicle;
			_surfacePathGenerator = raceManager.worldBuilder.surfacePathGenerator;
		}

		private void RunWave() {
			float gap = _preset.perPieceGap;
			float delay = _preset.perPieceDelay;

			// Converting to Vector2 drops z. The wave starts _preset.offset along x from the beak
			// tip.
			Vector2 position = _beakTipRoot.position;
			position.x += _preset.offset;

			int pieceCount = _pieces.Length;
			for (int i = 0; i < pieceCount; i++) {
				ALDAREX_HitWavePiece piece = _pieces[i];
				Transform pieceTransform = _pieceTransforms[i];

				// Pieces start one after another. With a delay of 0.1, piece 3 starts after 0.3 s.
				float localDelay = delay * i;

				// SampleDeep updates position in place, so each next piece is placed gap units
				// further back in x from the previous sampled point.
				_surfacePathGenerator.SampleDeep(ref position, true);
				_piecePositions[i] = position;

				pieceTransform.position = position;

				position.x -= gap;

				piece.Run(localDelay);
			}

			// The damager waits damagerDelayFactor times the per-piece delay, then crosses every
			// point in delay × pieceCount seconds. For example, 8 pieces with a delay of 0.1 take
			// 0.8 s.
			float damagerDelay = _preset.damagerDelayFactor * delay;
			float damagerDuration = delay * pieceCount;

			// The damager is snapped to the first point so that the path starts there.
			_damagerTransform.position = _piecePositions[0];

			// The tween uses a linear path with PathMode.Ignore and a resolution of 10. The
			// damager is switched on only when the tween starts, after its delay.
			_damagerTransform.DOPath(
				_piecePositions,
				damagerDuration,
				PathType.Linear,
				PathMode.Ignore,
				10)
			.SetDelay(damagerDelay)
			.SetEase(Ease.Linear)
			.OnStart(() => {
				_damager.state = true;
			});
		}

		private IEnumerator RunCoroutine() {
			_animator.SetTrigger(kAttackGreenTriggerHash);
			// The flag is cleared so that a value from an earlier run cannot skip the wait.
			_isReady = false;

			while (!_isReady) {
				yield return null;
			}

			// The finish animation is held back while the vehicle is airborne.
			while (_vehicle.condition.isInAir) {
				yield return null;
			}

			_animator.SetTrigger(kFinishGreenTriggerHash);
			// The flag is cleared right after the finish trigger, then the coroutine waits for the
			// ground-hit animation event.
			_isGroundHit = false;

			while (!_isGroundHit) {
				yield return null;
			}

			RunWave();
			// With the default _postWaveDelay, Stop is reached 2 s after the wave starts.
			yield return new WaitForSeconds(_postWaveDelay);

			Stop();
		}

		#endregion Private Methods

		#region AnimationEvent

		private void OnReady() {
			_isReady = true;
		}

		private void OnGroundHit() {
			_isGroundHit = true;
		}

		#endregion AnimationEvent

		#region Callbacks

		private void OnVehicleHit() {
			// This only records the hit and leaves the damager active.
			_isVehicleHit = true;
		}

		#endregion Callbacks

		#region Init

		private void InitStateMachineBehaviours() {
			CrowGreenAttackReadyStateAnimatorBehaviour readyBehaviour = _animator.GetBehaviour<CrowGreenAttackReadyStateAnimatorBehaviour>();
			if (readyBehaviour) {
				readyBehaviour.Init(OnReady);
			}

			CrowGreenAttackGroundHitStateAnimatorBehaviour groundHitBehaviour = _animator.GetBehaviour<CrowGreenAttackGroundHitStateAnimatorBehaviour>();
			if (groundHitBehaviour) {
				groundHitBehaviour.Init(OnGroundHit);
			}
		}

		private void InitCamera() {
			BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;
			BaseVehicleController vehicle = raceManager.vehicle;

			WunderCameraFollower follower = raceManager.camera.follower;

			Vector3 offset = new Vector3(_preset.cameraTargetOffset, 0f, 0f);
			Vector2 influence = Vector2.zero;
			// The target is added with zero influence, so it does not affect the camera until
			// RunInternal tweens it. Its offset lies along x only.
			_followerTarget = follower.AddTarget(vehicle.transform, influence, offset);
		}

		private void TweenFollowerInfluence(float influence, float duration, float delay) {
			Vector2 endValue = new Vector2(influence, 0f);

			// The previous tween is killed so that the in and out tweens never both drive
			// influence.
			_followerTween.KillSafe(false);
			_followerTween = DOTween
				.To(() => _followerTarget.influence, x => _followerTarget.influence = x, endValue, duration)
				.SetEase(Ease.Linear);

			if (delay > 0f) {
				_followerTween.SetDelay(delay);
			}
		}

		private void InitPieces() {
			Transform root = transform;
			int startSortingOrder = _preset.startSortingOrder;
			int pieceCount = _preset.pieceCount;

			_pieces = new ALDAREX_HitWavePiece[pieceCount];
			_piecePositions = new Vector3[pieceCount];
			_pieceTransforms = new Transform[pieceCount];

			for (int i = 0; i < pieceCount; i++) {
				ALDAREX_HitWavePiece piece = Instantiate(_piecePrefab, root);
				_pieceTransforms[i] = piece.transform;
				_pieces[i] = piece;

				// Sorting order falls with the index. With a start of 100 and 5 pieces, the orders
				// are 105, 104, 103, 102 and 101, so earlier pieces sort above later ones.
				piece.Init(startSortingOrder + pieceCount - i, _preset);
			}
		}

		/// <summary>
		/// Calls to this method are compiled out unless UNITY_EDITOR is defined.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		private void CheckPieceCount() {
			int requiredPieceCount = _preset.pieceCount;

			// Pieces are rebuilt only when they exist and their count differs from the preset. A
			// null or empty array is left alone. InitPieces also reallocates the position and
			// transform arrays.
			if (!_pieces.IsNullOrEmpty() && _pieces.Length != requiredPieceCount) {
				foreach (ALDAREX_HitWavePiece piece in _pieces) {
					Destroy(piece.gameObject);
				}

				InitPieces();
			}
		}

		#endregion Init

	}

}
