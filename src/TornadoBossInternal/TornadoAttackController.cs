/*
 * Picks and runs the tornado boss's attacks. Init wires the three attack components and gives each
 * a weight. After that, each Attack call starts a weighted random attack when none is running and
 * the cooldown timer is ready, and the first attack only comes after a random delay.
 * AttackCoroutine runs one attack, waits on that attack's own wait, then clears the running state
 * and starts the attack's cooldown. The Wait instruction lets callers yield until that point.
 */
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TornadoBossInternal
{
	public class TornadoAttackController : MonoBehaviour
	{
		/// <summary>
		/// Yield instruction that keeps waiting while _lastAttack is set, that is until
		/// AttackCoroutine has finished the current attack.
		/// </summary>
		public class Wait : CustomYieldInstruction
		{
			private TornadoAttackController _owner;
			public Wait(TornadoAttackController owner) => _owner = owner;

			public override bool keepWaiting => _owner._lastAttack != null;
		}

		public Wait wait => _wait;
		public AttackType attackType => _attackType;

		#region Editor

		[Header("Common")]
		[SerializeField]
		private FloatRange _firstDelayRange = new FloatRange(4.0f, 8.0f);

		[SerializeField]
		private Probabilities _rubbishProbabilities = Probabilities.Default;

		[SerializeField]
		private Probabilities _suckerProbabilities = Probabilities.Default;

		[SerializeField]
		private Probabilities _chaserProbabilities = Probabilities.Default;

		#endregion

		#region Rubbish

		[Header("Rubbish")]
		[SerializeField]
		private RubbishController _rubbish = null;

		#endregion

		#region Sucker

		[Header("Sucker")]
		[SerializeField]
		private TornadoSucker _sucker = null;

		#endregion

		#region Chaser

		[Header("Chaser")]
		[SerializeField]
		private TornadoChaser _chaser = null;

		#endregion

		#region Private

		[ReadOnly]
		[SerializeField]
		private AttackType _attackType = AttackType.None;

		private STB_TornaBoss _owner = null;
		private BaseTornadoAttack[] _attacks = null;
		private BaseTornadoAttack _lastAttack = null;
		private Wait _wait = null;
		private CooldownTimer _timer = new CooldownTimer();
		private bool _isAttackInited = false;

		[Serializable]
		private struct Probabilities
		{
			[SerializeField, NormalizedRange]
			private float _normal;

			[SerializeField, NormalizedRange]
			private float _assisted;

			/// <summary>
			/// Picks the assisted or normal value by the assistance state at the moment of
			/// conversion. SetProbabilities converts only once, during Init, so later changes of
			/// that state do not reach the attacks.
			/// </summary>
			public static implicit operator float(Probabilities self) => 
				AssistanceManager.I.isAssistanceRequired ? self._assisted : self._normal;

			public static readonly Probabilities Default = new Probabilities
			{
				_normal = 1.0f,
				_assisted = 1.0f
			};
		}

		/// <summary>
		/// Built in the constructor so wait is usable before Init runs.
		/// </summary>
		protected TornadoAttackController() => _wait = new Wait(this);

		public void Init(STB_TornaBoss owner, BaseVehicleController vehicle, TornadoCameraController cameraController)
		{
			_owner = owner;

			InitAttacks(vehicle, cameraController);
		}

		public void Attack()
		{
			if(false == isActiveAndEnabled) return;

			PrepareFirstAttack();

			if(_attackType == AttackType.None && _timer.isReady)
			{
				var attack = RandomUtility.GetItemByProbabilities(_attacks);
				if(attack)
				{
					StartCoroutine(AttackCoroutine(attack));
					// _attackType is already set at this point, because StartCoroutine runs
					// AttackCoroutine up to its first yield before returning.
					_lastAttack = attack;
				}
			}
		}

		[BitStrap.Button]
		public void Cancel()
		{
			if(_lastAttack) _lastAttack.Cancel();
		}

		private IEnumerator AttackCoroutine(BaseTornadoAttack attack)
		{
			_attackType = attack.type;

			attack.Run();
			var wait = attack.wait;
			yield return wait;

			_isAttackInited = true;
			_lastAttack = null;
			_attackType = AttackType.None;

			_timer.Run(attack.cooldown);
		}

		private void PrepareFirstAttack()
		{
			// Runs once: the first Attack call arms the timer with a delay drawn from
			// _firstDelayRange, 4 to 8 seconds by default, so no attack can start before that
			// delay.
			if(_isAttackInited == false)
			{
				var firstDelay = _firstDelayRange.Random();
				_timer.Run(firstDelay);
				_isAttackInited = true;
			}
		}

		private void InitAttacks(BaseVehicleController vehicle, TornadoCameraController cameraController)
		{
			_rubbish.Init();
			_sucker.Init(_owner, vehicle, cameraController);
			_chaser.Init(_owner, vehicle);

			_attacks = new BaseTornadoAttack[]
			{
				_rubbish,
				_sucker,
				_chaser
			};

			SetProbabilities();
		}

		private void SetProbabilities()
		{
			_rubbish.probability = _rubbishProbabilities;
			_sucker.probability = _suckerProbabilities;
			_chaser.probability = _chaserProbabilities;
		}

		#endregion
	}
}
