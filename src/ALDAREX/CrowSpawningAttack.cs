/*
 * Runs the pink crow attack, which spawns a random burst of obstacles. The coroutine picks one
 * Attack by probability, rolls a count from its range and waits for the ready behaviour. It then
 * starts one spawn coroutine every delay seconds, moving along the line from _spawnPoint toward
 * _spawnEndPoint with random sideways jitter. Each spawn pops a pooled effect, waits for it, then
 * blinks and asks the obstacle generator for a box of the effect's type, unless the attack has
 * been canceled. Init subscribes to obstacle passes, sizes the pool and wires the ready callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DALRITRO.Utilities;

using Attack = ALDAREX.CrowSpawningAttack.Attack;

namespace ALDAREX {

	public class CrowSpawningAttack : BaseCrowAttack {

		#region Unity Inspector

		[SerializeField]
		private float _spawnStep = 0.1f;

		[SerializeField]
		private float _spawnSpread = 0.1f;

		[SerializeField]
		private float _postSpawnDelay = 0.5f;

		[SerializeField]
		private Transform _spawnRoot;

		[SerializeField]
		private Transform _spawnPoint;

		[SerializeField]
		private Transform _spawnEndPoint;

		[SerializeField]
		private CrowSpawningEffectContainer _effectsContainer;

		[SerializeField]
		private AttackList _attacks;

		#endregion Unity Inspector

		#region Private Fields

		private RandomComponentPool<CrowSpawningObstacleEffect> _effectsPool;
		private bool _isReady;
		/// <summary>
		/// This flag is set only while the attack is running. Once set, the wait for ready ends and
		/// the remaining spawns produce no obstacle.
		/// </summary>
		private bool _isCanceled;

		private static readonly int kAttackPinkTriggerHash = Animator.StringToHash("AttackPink");
		private static readonly int kBlinkPinkTriggerHash = Animator.StringToHash("BlinkPink");
		private static readonly Attack[] kDefaultAttacks = new Attack[] { Attack.Default };

		#endregion Private Fields

		#region MonoBehaviour

		private void OnValidate() {
			_spawnStep = Mathf.Max(_spawnStep, 0f);
			_spawnSpread = Mathf.Max(_spawnSpread, 0f);
			_postSpawnDelay = Mathf.Max(_postSpawnDelay, 0f);

			// An empty or null list is refilled with the single default attack, so the random pick
			// and the pool sizing have an entry to use.
			if (_attacks.list.IsNullOrEmpty()) {
				_attacks.SetDefaults();
			}
		}

		private void OnDestroy() {
			Unsubscribe();
		}

		#endregion MonoBehaviour

		#region BaseCrowAttack

		public override void Init(ALDAREX_Crow owner, Action<CrowAttackType> onMiss) {
			base.Init(owner, onMiss);

			Subscribe();
			InitEffectsPool();
			InitStateMachineBehaviour();
		}

		#endregion BaseCrowAttack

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
			_type = CrowAttackType.Pink;
		}

		#endregion Protected Methods

		#region Private Methods

		private void Cancel() {
			if (_isRunning) {
				_isCanceled = true;
			}
		}

		private IEnumerator RunCoroutine() {
			_isReady = false;
			// Both flags are cleared before waiting, so values left from an earlier run have no
			// effect.
			_isCanceled = false;
			_animator.SetTrigger(kAttackPinkTriggerHash);

			// One attack is chosen per run, weighted by each entry's probability.
			Attack attack = RandomUtility.GetItemByProbabilities<Attack>(_attacks.list);
			int count = RangeExt.Random(attack.countRange);
			int midLoopsCount = attack.midLoops;
			float delay = attack.delay;

			while (!_isReady && !_isCanceled) {
				yield return null;
			}

			Vector2 spawnStartPosition = _spawnPoint.localPosition;
			Vector2 spawnEndPosition = _spawnEndPoint.localPosition;

			Vector2 dir = spawnEndPosition - spawnStartPosition;
			dir.Normalize();

			Vector2 normal = new Vector2(dir.y, dir.x);

			// A single WaitForSeconds object is reused for every iteration.
			var wait = new WaitForSeconds(delay);

			Coroutine spawnCoroutine = null;

			for (int i = 0; i < count; i++) {
				Vector2 spawnPosition = spawnStartPosition;
				// Spawns step along the line. With a step of 0.1, spawn 3 sits 0.3 units from the
				// start, plus up to ±_spawnSpread of sideways offset.
				spawnPosition += dir * _spawnStep * i;
				spawnPosition += normal * UnityEngine.Random.Range(-_spawnSpread, _spawnSpread);

				// Only the first spawn plays the prespawn audio, and only the last one carries the
				// pass trigger.
				bool withPrespawnAudio = (i == 0);
				bool withPassTrigger = (i == (count - 1));

				// Only the most recent spawn coroutine is kept.
				spawnCoroutine = StartCoroutine(SpawnCoroutine(spawnPosition, midLoopsCount, withPrespawnAudio, withPassTrigger));

				yield return wait;
			}

			// Only the last spawn is awaited. With a count of zero the coroutine is null and the
			// wait is skipped.
			if (spawnCoroutine != null) {
				yield return spawnCoroutine;
			}

			yield return new WaitForSeconds(_postSpawnDelay);

			Stop();
		}

		private IEnumerator SpawnCoroutine(Vector2 spawnPosition, int midLoopsCount, bool withPrespawnAudio, bool withPassTrigger) {
			CrowSpawningObstacleEffect effect = _effectsPool.Pop();
			effect.Spawn(spawnPosition, midLoopsCount, withPrespawnAudio);

			yield return effect.wait;

			// A canceled spawn still plays its effect but produces neither the blink nor an
			// obstacle.
			if (!_isCanceled) {
				_animator.SetTrigger(kBlinkPinkTriggerHash);

				CrowSpawningObstacleType type = effect.spawningType;
				_obstacleGenerator.SpawnSpawningBox(effect.position, type, withPassTrigger);
			}
		}

		#endregion Private Methods

		#region AnimationEvent

		private void OnReady() {
			_isReady = true;
		}

		#endregion AnimationEvent

		#region Callbacks

		private void OnUsualObstaclePass(BaseUsualObstacle obstacle) {
			if (obstacle.passState == UsualObstaclePassState.Failure) {
				// Only failed passes set the flag, and nothing here clears it.
				_isVehicleHit = true;
			}
		}

		#endregion Callbacks

		#region Init

		private void InitEffectsPool() {
			int maxCountMax = 0;
			foreach (Attack attack in _attacks.list) {
				// The largest count any attack can roll is used to size the pool.
				maxCountMax = Mathf.Max(maxCountMax, attack.countRange.max);
			}

			CrowSpawningObstacleEffect[] effects = GetAllowedSpawningEffects();
			// There is room for the biggest burst for each allowed effect type. For example, a max
			// count of 2 with 3 effect types gives 6. The Max(1, …) keeps the capacity above zero
			// when every max is 0.
			int capacity = Mathf.Max(1, maxCountMax) * effects.Length;

			_effectsPool = new RandomComponentPool<CrowSpawningObstacleEffect>(capacity, effects, _spawnRoot);
		}

		private void InitStateMachineBehaviour() {
			CrowPinkAttackReadyStateAnimatorBehaviour readyBehaviour = _animator.GetBehaviour<CrowPinkAttackReadyStateAnimatorBehaviour>();
			if (readyBehaviour) {
				readyBehaviour.Init(OnReady);
			}
		}

		private CrowSpawningObstacleEffect[] GetAllowedSpawningEffects() {
			IEnumerable<CrowSpawningObstacleType> availableSpawningObstacleTypes = _obstacleGenerator.availableSpawningObstacleTypes;

			var effects = new List<CrowSpawningObstacleEffect>();

			foreach (CrowSpawningObstacleType type in availableSpawningObstacleTypes) {
				// Types that the container has no effect for are skipped.
				CrowSpawningObstacleEffect effect = _effectsContainer[type];
				if (effect != null) {
					effects.Add(effect);
				}
			}

			return effects.ToArray();
		}

		private void Subscribe() {
			UsualObstaclePassInformer.onPass += OnUsualObstaclePass;
		}

		private void Unsubscribe() {
			UsualObstaclePassInformer.onPass -= OnUsualObstaclePass;
		}

		#endregion Init

		#region Nested Types

		[Serializable]
		public struct Attack : IProbable {

			[SerializeField] [NormalizedRange]
			private float _probability;

			[SerializeField]
			public IntRange countRange;

			[SerializeField]
			public int midLoops;

			[SerializeField]
			public float delay;

			public float probability => _probability;

			/// <summary>
			/// The default attack spawns a count from a range of 1 to 2, uses 3 mid loops and a
			/// 0.15 s delay, and has probability 1.
			/// </summary>
			public static readonly Attack Default = new Attack() {
				countRange = new IntRange(1, 2),
				midLoops = 3,
				delay = 0.15f,
				_probability = 1f
			};
		}

		[Serializable]
		public class AttackList : CustomPropertyArray<Attack> {
			/// <summary>
			/// New lists start out holding the default attack.
			/// </summary>
			private AttackList() {
				SetDefaults();
			}

			public void SetDefaults() {
				_list = CrowSpawningAttack.kDefaultAttacks;
			}
		}

		#endregion Nested Types

	}

}
