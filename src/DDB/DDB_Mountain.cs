/*
 * Plays a mountain's glow and kill animations and its damage sound, and lets coroutines wait for
 * the explosion. An animation event sets a flag when the flash frame is reached. The Wait instance
 * made in the constructor keeps waiting until then; because the flag is never cleared, later waits
 * return at once.
 */
namespace DDB
{
	using DALRITRO.Utilities;
	using UnityEngine;

	public class DDB_Mountain : MonoBehaviour
	{
		[SerializeField]
		private Animator _animator;
		[Header("Audio")]
		[SerializeField]
		private float _damageAudioDelay;
		[SerializeField]
		private AudioSource _damageAudio;

		private bool _hasExploded;

		private Wait _wait;

		private static readonly int kGlowTriggerHash = Animator.StringToHash("Glow");
		private static readonly int kKillTriggerHash = Animator.StringToHash("Kill");

		public Wait wait { get { return _wait; } }

		protected DDB_Mountain()
		{
			_wait = new Wait(this);
		}

		public void Glow()
		{
			_animator.SetTrigger(kGlowTriggerHash);
		}

		public void Kill()
		{
			_animator.SetTrigger(kKillTriggerHash);
		}

		public void Damage()
		{
			_damageAudio.PlayDelayed(_damageAudioDelay);
		}

		//NOTE: AnimEvent
		private void AnimEvent_Flash()
		{
			_hasExploded = true;
		}

		public class Wait : CustomYieldInstruction
		{
			private DDB_Mountain _owner;

			public Wait(DDB_Mountain owner)
			{
				_owner = owner;
			}
			
			public override bool keepWaiting { get { return !_owner._hasExploded; } }
		}
	}
}
