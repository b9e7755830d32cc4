using System;
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
	/// <summary>
	/// The final boss crow: owns its eyes and attacks, picks the next attack by probability and
	/// holds the camera and movement presets an attack puts on it.
	/// </summary>
	public class ALDAREX_Crow : MonoBehaviour
	{
		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private Transform _root;

		[SerializeField]
		private ALDAREX_ObstacleGenerator _obstacleGenerator;

		[SerializeField]
		private ALDAREX_CrowEye[] _eyes;

		[SerializeField]
		private BaseCrowAttack[] _attacks;

		[SerializeField]
		private ALDAREX_CrowCameraPreset _defaultCameraPreset;

		[SerializeField]
		private ALDAREX_CrowMovementPreset _defaultMovementPreset;

		/// <summary>
		/// Each run multiplies the attack's weight by this, so with 0.5 the same attack gets half as
		/// likely every time it is used.
		/// </summary>
		[SerializeField]
		[NormalizedRange]
		private float _attackProbabilityDecay = 0.5f;

		[SerializeField]
		private float _preAttackDelay = 1f;

		[SerializeField]
		private FloatRange _attackPause = new FloatRange(1f, 2f);

		private ALDAREX_CrowCameraPreset _cameraPreset;
		private ALDAREX_CrowMovementPreset _movementPreset;
		private Coroutine _attackCoroutine;

		public event Action onPreAttack;
		public event Action<CrowAttackType> onMiss;

		public Animator animator { get { return _animator; } }
		public Transform root { get { return _root; } }
		public ALDAREX_ObstacleGenerator obstacleGenerator { get { return _obstacleGenerator; } }
		public float attackProbabilityDecay { get { return _attackProbabilityDecay; } }
		public ALDAREX_CrowCameraPreset cameraPreset { get { return _cameraPreset; } }
		public ALDAREX_CrowMovementPreset movementPreset { get { return _movementPreset; } }

		/// <summary>
		/// In the intro the crow stays hidden and silent until Reveal; otherwise it shows up and
		/// starts attacking at once.
		/// </summary>
		public void Init(bool isIntro)
		{
			_cameraPreset = _defaultCameraPreset;
			_movementPreset = _defaultMovementPreset;

			for (int i = 0, n = _eyes.Length; i < n; i++)
			{
				_eyes[i].Init(_animator);
			}

			for (int i = 0, n = _attacks.Length; i < n; i++)
			{
				_attacks[i].Init(this, OnMiss);
			}

			if (isIntro)
			{
				_root.gameObject.SetActive(false);
			}
			else
			{
				Reveal();
			}
		}

		public void Reveal()
		{
			_root.gameObject.SetActive(true);
			this.StopCoroutineSafe(ref _attackCoroutine);
			_attackCoroutine = StartCoroutine(AttackCoroutine());
		}

		/// <summary>
		/// No new attack starts after this; one already running plays out.
		/// </summary>
		public void Stop()
		{
			this.StopCoroutineSafe(ref _attackCoroutine);
		}

		/// <summary>
		/// Returns null when no eye has that colour.
		/// </summary>
		public ALDAREX_CrowEye GetEye(CrowAttackType type)
		{
			for (int i = 0, n = _eyes.Length; i < n; i++)
			{
				if (_eyes[i].type == type)
				{
					return _eyes[i];
				}
			}
			return null;
		}

		public void SetCamera(ALDAREX_CrowCameraPreset preset)
		{
			_cameraPreset = preset;
		}

		public void ResetCamera()
		{
			_cameraPreset = _defaultCameraPreset;
		}

		public void SetMovement(ALDAREX_CrowMovementPreset preset)
		{
			_movementPreset = preset;
		}

		public void ResetMovement()
		{
			_movementPreset = _defaultMovementPreset;
		}

		/// <summary>
		/// One attack at a time: warns, waits the pre-attack delay, runs the attack and waits for
		/// it to stop, then pauses. Ends when every attack's weight has dropped to zero.
		/// </summary>
		private IEnumerator AttackCoroutine()
		{
			while (true)
			{
				var attack = RandomUtility.GetItemByProbabilities(_attacks);
				if (null == attack)
				{
					_attackCoroutine = null;
					yield break;
				}

				onPreAttack.InvokeSafe();
				yield return new WaitForSeconds(_preAttackDelay);

				attack.Run();
				yield return attack.wait;
				yield return new WaitForSeconds(_attackPause.Random());
			}
		}

		private void OnMiss(CrowAttackType type)
		{
			onMiss.InvokeSafe(type);
		}
	}
}
