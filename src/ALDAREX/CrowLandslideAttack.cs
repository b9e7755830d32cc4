/*
 * Runs the yellow crow attack. Running it plays the attack trigger and asks the obstacle generator
 * for a landslide, either at once or after _spawnDelay seconds. When an obstacle of type
 * FinalLandslide is passed, the hit flag is cleared and the attack stops. The static pass
 * subscription is added in Init and removed in OnDestroy.
 */
using UnityEngine;
using System;
using DALRITRO.Utilities;

namespace ALDAREX {

	public class CrowLandslideAttack : BaseCrowAttack {

		[SerializeField]
		private float _spawnDelay;

		private static readonly int kAttackYellowTriggerHash = Animator.StringToHash("AttackYellow");

		#region MonoBehaviour

		private void OnDestroy() {
			Unsubscribe();
		}

		private void OnValidate() {
			// Negative delays entered in the Inspector are clamped to zero.
			_spawnDelay = Mathf.Max(_spawnDelay, 0f);
		}

		#endregion MonoBehaviour

		#region BaseCrowAttack

		public override void Init(ALDAREX_Crow owner, Action<CrowAttackType> onMiss) {
			base.Init(owner, onMiss);

			Subscribe();
		}

		protected override void RunInternal() {
			// The hit flag starts out true, and only passing the final landslide clears it.
			_isVehicleHit = true;
			_animator.SetTrigger(kAttackYellowTriggerHash);
			ScheduleLandslide();
		}

		#endregion BaseCrowAttack

		#region Protected Methods

		protected override void InitType() {
			_type = CrowAttackType.Yellow;
		}

		protected override void StopInternal() {
			_animator.SetTrigger(kStopAttackTriggerHash);
		}

		#endregion Protected Methods

		#region Private Methods

		private void ScheduleLandslide() {
			// A zero delay spawns the landslide in the same call instead of scheduling it.
			if (_spawnDelay > 0f) {
				CoroutineUtility.Invoke(this, _obstacleGenerator.SpawnLandslide, _spawnDelay);
			} else {
				_obstacleGenerator.SpawnLandslide();
			}
		}

		#endregion Private Methods

		#region Callbacks

		private void OnObstaclePass(BaseUsualObstacle obstacle) {
			if (obstacle.type == UsualObstacleType.FinalLandslide) {
				_isVehicleHit = false;
				Stop();
			}
		}

		#endregion Callbacks

		#region Init

		private void Subscribe() {
			UsualObstaclePassInformer.onPass += OnObstaclePass;
		}

		private void Unsubscribe() {
			UsualObstaclePassInformer.onPass -= OnObstaclePass;
		}

		#endregion Init

	}

}
