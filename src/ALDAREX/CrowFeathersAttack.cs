/*
 * Runs the blue crow attack. A coroutine fires the attack trigger and waits for the animator's
 * ready behaviour to call OnReady, then prepares the feathers one by one. When the last feather's
 * prepare callback fires, all feathers are shot. When the last shot callback fires, following
 * stops and the recycler is enabled at the follow root. While following, LateUpdate keeps the root
 * on the crow and measures the crow's horizontal speed, which Shoot passes to every feather. Init
 * must run first, because it builds the feathers from paired placeholders and wires the ready
 * callback.
 */
using UnityEngine;
using System;
using System.Collections;
using SC.Math;
using DALRITRO.Utilities;
using DG.Tweening;

namespace ALDAREX {

	public class CrowFeathersAttack : BaseCrowAttack, IRecyclable {

		#region Unity Inspector

		[SerializeField]
		private RecyclerSlave _recycler;

		[SerializeField]
		private ALDAREX_Feather _featherPrefab;

		[SerializeField]
		private Transform _relativeRoot;

		[SerializeField]
		private Transform _feathersRelativeRoot;

		[SerializeField]
		private Transform _feathersAbsoluteRoot;

		[SerializeField]
		private ALDAREX_PropellerShield _shield;

		[Header("Audio")]
		[SerializeField]
		private AudioSource _audioShow;

		[SerializeField]
		private AudioSource _audioFlip;

		[SerializeField]
		private AudioSource _audioShoot;

		[SerializeField]
		private float _verticalSmooth = 0.5f;

		#endregion Unity Inspector

		#region Private Fields

		private Transform _crowRoot;
		private Transform _recyclerTransform;

		private ALDAREX_Feather[] _feathers;

		/// <summary>
		/// Velocity state that SmoothDamp carries from frame to frame for the root's height.
		/// </summary>
		private float _currentVerticalSpeed;
		/// <summary>
		/// Crow speed along x in units per second, measured while following. For example, 0.5 units
		/// moved in 0.02 s gives 25.
		/// </summary>
		private float _speed;

		private bool _isFollowing;
		private bool _isReady;

		private static readonly int kAttackBlueTriggerHash = Animator.StringToHash("AttackBlue");

		#endregion Private Fields

		#region MonoBehaviour

		private void LateUpdate() {
			if (_isFollowing) {
				Vector3 targetPosition = _relativeRoot.position;
				Vector3 crowPosition = _crowRoot.position;

				// The root copies the crow's x and z exactly, and only its height is smoothed
				// toward the crow using _verticalSmooth.
				Vector3 newPosition = crowPosition;
				newPosition.y = MathExt.SmoothDamp(targetPosition.y, crowPosition.y, ref _currentVerticalSpeed, _verticalSmooth);
				_relativeRoot.position = newPosition;

				float deltaTime = Time.deltaTime;
				// When deltaTime is zero, as it is while the game is paused, the division is
				// skipped and _speed keeps its previous value.
				if (deltaTime > 0f) {
					// targetPosition is where the root was left last frame, and it already had the
					// crow's x then, so this is the crow's x displacement per second.
					_speed = (crowPosition.x - targetPosition.x) / deltaTime;
				}
			}
		}

		#endregion MonoBehaviour

		#region Public Methods

		public override void Init(ALDAREX_Crow owner, Action<CrowAttackType> onMiss) {
			base.Init(owner, onMiss);

			_crowRoot = _owner.root;

			_recyclerTransform = _recycler.transform;
			_recycler.Init(this);
			// The recycler starts disabled, and only OnLastFeatherShot enables it.
			_recycler.state = false;

			_shield.Init();

			InitStateMachineBehaviour();
			InitFeathers();
		}

		public void Recycle() {
			Stop();
			Refresh();
		}

		#endregion Public Methods

		#region BaseCrowAttack

		protected override void RunInternal() {
			StartCoroutine(RunCoroutine());
		}

		protected override void StopInternal() {
			_animator.SetTrigger(kStopAttackTriggerHash);
		}

		#endregion BaseCrowAttack

		#region Protected Methods

		protected override void InitType() {
			_type = CrowAttackType.Blue;
		}

		#endregion Protected Methods

		#region Private Methods

		private void InitFeathers() {
			// Start and end placeholders are paired by index in the order GetComponentsInChildren
			// returns them.
			ALDAREX_FeathersStartPlaceholder[] startPoints = _relativeRoot.GetComponentsInChildren<ALDAREX_FeathersStartPlaceholder>();
			ALDAREX_FeathersEndPlaceholder[] endPoints = _relativeRoot.GetComponentsInChildren<ALDAREX_FeathersEndPlaceholder>();

			int startPointCount = startPoints.Length;
			int endPointCount = endPoints.Length;
			DALRITRO.Utilities.ThrowIf.Argument.IsNotEqualTo(startPointCount, endPointCount, "The number of StartPlaceholders and EndPlaceholders is not equal!");

			int pointCount = Mathf.Min(startPointCount, endPointCount);

			_feathers = new ALDAREX_Feather[pointCount];
			for (int i = 0; i < pointCount; i++) {
				ALDAREX_Feather feather = Instantiate(_featherPrefab, _feathersRelativeRoot);

				Transform startPoint = startPoints[i].transform;
				Transform endPoint = endPoints[i].transform;
				// Every feather reports hits through the same OnVehicleHit callback.
				feather.Init(_feathersRelativeRoot, _feathersAbsoluteRoot, startPoint, endPoint, OnVehicleHit);

				_feathers[i] = feather;
			}
		}

		private void Refresh() {
			for (int i = 0, length = _feathers.Length; i < length; i++) {
				_feathers[i].Refresh();
			}
		}

		private void Prepare() {
			_isFollowing = true;
			_audioShow.Play();

			for (int i = 0, length = _feathers.Length; i < length; i++) {
				// Only the last feather receives a callback, so Shoot runs once. With zero
				// feathers, Shoot never runs.
				TweenCallback callback = (i == length - 1) ? Shoot : (TweenCallback)null;
				_feathers[i].Prepare(i, callback);
			}
		}

		private void Shoot() {
			_audioFlip.Play();

			for (int i = 0, length = _feathers.Length; i < length; i++) {
				ALDAREX_Feather feather = _feathers[i];
				// As in Prepare, only the last feather triggers OnLastFeatherShot.
				Action callback = (i == length - 1) ? OnLastFeatherShot : (Action)null;
				// Each feather gets its index and the latest speed measured by LateUpdate.
				feather.Shoot(i, _speed, callback);
			}
		}

		private IEnumerator RunCoroutine() {
			// The flag is cleared before the trigger, so a value left over from an earlier run
			// cannot skip the wait.
			_isReady = false;
			_animator.SetTrigger(kAttackBlueTriggerHash);

			while (!_isReady) {
				yield return null;
			}

			Prepare();
		}

		private void OnLastFeatherShot() {
			// Stopping the follow freezes both the root's position and _speed.
			_isFollowing = false;

			_recycler.state = true;
			// The recycler is moved to where the follow root ended.
			_recyclerTransform.position = _relativeRoot.position;

			_audioShoot.Play();
		}

		private void DisableDamagers() {
			for (int i = 0, length = _feathers.Length; i < length; i++) {
				_feathers[i].DisableDamager();
			}
		}

		#endregion Private Methods

		#region Callbacks

		private void OnVehicleHit() {
			_isVehicleHit = true;
			// After the first reported hit, every feather's damager is disabled.
			DisableDamagers();
		}

		#endregion Callbacks

		#region AnimationEvent

		private void OnReady() {
			_isReady = true;
		}

		#endregion AnimationEvent

		#region Init

		private void InitStateMachineBehaviour() {
			CrowBlueAttackReadyStateAnimatorBehaviour readyBehaviour = _animator.GetBehaviour<CrowBlueAttackReadyStateAnimatorBehaviour>();
			// Without this behaviour nothing here sets _isReady, so RunCoroutine keeps waiting.
			if (readyBehaviour) {
				readyBehaviour.Init(OnReady);
			}
		}

		#endregion Init

	}

}
