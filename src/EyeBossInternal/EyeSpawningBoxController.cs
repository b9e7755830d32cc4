/*
 * Spawns a row of box obstacles when an RMB_EyeBossAttackTrigger raises its static event. Init
 * builds a pool of warning effects and subscribes Spawn to that event. Spawn chooses an attack
 * setting by the owner's damage. A coroutine then starts one pooled effect per box along the line
 * from the spawn point toward the end point, one per delay. After each effect's wait, the obstacle
 * generator spawns a box at that spot unless Cancel was called. The iris looks at the spawn point
 * and at each effect, then returns to its earlier target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BitStrap;
using DALRITRO.Utilities;

namespace EyeBossInternal
{
public class EyeSpawningBoxController : MonoBehaviour
{
	private static readonly int kSpawnTriggerHash = Animator.StringToHash("Spawn");
	private static readonly Attack[] kDefaultAttacks = { Attack.Default };

	[Serializable]
	public struct Attack
	{
		public static readonly Attack Default = new Attack
		{
			countRange = new IntRange(1, 2),
			midLoops = 3,
			delay = 0.15f
		};

		[SerializeField] public IntRange countRange;
		[SerializeField] public int midLoops;
		[SerializeField] public float delay;
	}

	[Serializable]
	public class AttackList : CustomPropertyArray<Attack>
	{
		private AttackList()
		{
			SetDefaults();
		}

		public void SetDefaults()
		{
			// Points at the shared static array that holds only Attack.Default.
			_list = kDefaultAttacks;
		}
	}

	[SerializeField]
	private EyeBossIris _iris;
	[SerializeField]
	private Animator _animator;
	[SerializeField]
	private float _spawnStep = 0.1f;
	[SerializeField]
	private float _spawnSpread = 0.1f;
	[SerializeField]
	private Transform _spawnPoint;
	[SerializeField]
	private Transform _spawnEndPoint;
	[SerializeField]
	private AttackList _attacks;
	[SerializeField]
	private Race.Common.SpawningObstacleEffect _effectPrefab;
	[SerializeField]
	private float _postSpawnDelay = 0.5f;

	private EyeBoss _owner;
	private RMB_ObstacleGenerator _obstacleGenerator;
	private ComponentPool<Race.Common.SpawningObstacleEffect> _effectsPool;
	private bool _isSpawning;
	private bool _isCanceled;

	private bool canSpawn
	{
		get { return enabled && !_isSpawning; }
	}

	private void Awake()
	{
		// The component starts disabled, and canSpawn requires enabled, so Spawn does nothing
		// until something else enables it.
		enabled = false;
	}

	private void OnDestroy()
	{
		// The event is static, so without this it would keep calling Spawn on a destroyed object.
		Unsubscribe();
	}

	public void Init(EyeBoss owner, RMB_ObstacleGenerator obstacleGenerator)
	{
		_owner = owner;
		_obstacleGenerator = obstacleGenerator;

		InitEffectsPool();
		Subscribe();
	}

	public void Cancel()
	{
		_isCanceled = true;
		List<Race.Common.SpawningObstacleEffect> effectInstances = _effectsPool.list;
		for (int i = 0, instancesCount = effectInstances.Count; i < instancesCount; i++)
		{
			Race.Common.SpawningObstacleEffect effectInstance = effectInstances[i];
			// Only effects not marked as in the pool are cancelled. _isCanceled also stops any
			// pending SpawnCoroutine from spawning a box.
			if (!effectInstance.isInPool)
			{
				effectInstance.Cancel();
			}
		}
	}

	[Button]
	private void Spawn()
	{
		if (!canSpawn)
		{
			return;
		}

		Attack[] attacks = _attacks.list;
		int totalAttacks = attacks.Length;
		// The owner's damage picks the attack and wraps past the end. With 3 attacks and damage 4,
		// attack 1 is used.
		int currentAttack = _owner.damage;
		if (currentAttack >= totalAttacks)
		{
			currentAttack %= totalAttacks;
		}

		Attack attack = attacks[currentAttack];
		int count = attack.countRange.Random(usePowerCurve: true);
		int midLoopsCount = attack.midLoops;
		float delay = attack.delay;

		StartCoroutine(SpawnInRawCoroutine(count, midLoopsCount, delay));
	}

	private IEnumerator SpawnInRawCoroutine(int count, int midLoopsCount, float delay)
	{
		Vector2 spawnStartPosition = _spawnPoint.localPosition;
		Vector2 spawnEndPosition = _spawnEndPoint.localPosition;
		// Boxes are laid out from the spawn point along this direction, _spawnStep apart. Each is
		// shifted sideways along the perpendicular by up to _spawnSpread. With a step of 0.1, the
		// third box lies 0.2 along the line.
		Vector2 dir = spawnEndPosition - spawnStartPosition;
		dir.Normalize();
		Vector2 normal = new Vector2(-dir.y, dir.x);
		Transform prevTarget = _iris.target;
		_iris.target = _spawnPoint;

		// _isSpawning blocks new Spawn calls until the whole row and the post-spawn delay are
		// done. Resetting _isCanceled here limits a Cancel to the current run.
		_isSpawning = true;
		_isCanceled = false;

		var wait = new WaitForSeconds(delay);
		Coroutine spawnCoroutine = null;

		for (int i = 0; i < count; ++i)
		{
			Vector2 pos = spawnStartPosition;
			pos += dir * (_spawnStep * i);
			pos += normal * UnityEngine.Random.Range(-_spawnSpread, _spawnSpread);

			// Only the first effect plays pre-spawn audio, and only the last box gets the
			// pass-trigger flag.
			bool withPrespawnAudio = i == 0;
			bool withPassTrigger = i == count - 1;
			spawnCoroutine = StartCoroutine(SpawnCoroutine(pos, midLoopsCount, withPrespawnAudio, withPassTrigger));
			yield return wait;
		}

		// Only the last box's coroutine is awaited. If count is 0, nothing was started and only
		// the post-spawn delay runs.
		if (null != spawnCoroutine)
		{
			yield return spawnCoroutine;
		}
		yield return new WaitForSeconds(_postSpawnDelay);

		_isSpawning = false;
		_iris.target = prevTarget;
	}

	private IEnumerator SpawnCoroutine(Vector2 spawnPosition, int midLoopsCount, bool withPrespawnAudio, bool withPassTrigger)
	{
		Race.Common.SpawningObstacleEffect effect = _effectsPool.Pop();
		effect.Spawn(spawnPosition, midLoopsCount, withPrespawnAudio);

		yield return effect.wait;

		// A Cancel during the effect's wait skips both the iris retarget and the box.
		if (!_isCanceled)
		{
			_iris.target = effect.transform;
			_animator.SetTrigger(kSpawnTriggerHash);
			_obstacleGenerator.SpawnBox(effect.position, withPassTrigger);
		}
	}

	private void InitEffectsPool()
	{
		int totalSpawns = 0;
		foreach (Attack attack in _attacks.list)
		{
			// The pool is sized for the longest possible row, the largest countRange max over all
			// attacks, with a minimum of one. For maxima 2 and 4 it pre-allocates 4.
			totalSpawns = Mathf.Max(totalSpawns, attack.countRange.max);
		}
		int preAllocCount = Mathf.Max(1, totalSpawns);

		_effectsPool = new ComponentPool<Race.Common.SpawningObstacleEffect>(
			preAllocCount: preAllocCount,
			prefab: _effectPrefab,
			parent: transform,
			onNew: null
		);
	}

	private void Subscribe()
	{
		RMB_EyeBossAttackTrigger.onTrigger += Spawn;
	}

	private void Unsubscribe()
	{
		RMB_EyeBossAttackTrigger.onTrigger -= Spawn;
	}
}

}
