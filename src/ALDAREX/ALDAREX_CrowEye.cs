/*
 * Plays a colour-specific tear animation on a crow eye. Init stores the animator and maps the
 * serialized attack type to a precomputed trigger hash. Cry fires that trigger at most once, so
 * Init must run before the first Cry.
 */
using UnityEngine;

namespace ALDAREX {

	public class ALDAREX_CrowEye : MonoBehaviour {

		[SerializeField]
		private CrowAttackTypeStableEnum _type;

		private Animator _animator;
		private int _tearTriggerHash;

		/// <summary>
		/// The first Cry sets this flag and nothing here clears it, so every later Cry does
		/// nothing.
		/// </summary>
		private bool _isActive;

		private static readonly int kInvalidTriggerHash = int.MinValue;
		private static readonly int kTearBlueTriggerHash = Animator.StringToHash("TearBlue");
		private static readonly int kTearGreenTriggerHash = Animator.StringToHash("TearGreen");
		private static readonly int kTearPinkTriggerHash = Animator.StringToHash("TearPink");
		private static readonly int kTearRedTriggerHash = Animator.StringToHash("TearRed");
		private static readonly int kTearYellowTriggerHash = Animator.StringToHash("TearYellow");

		#region Public Fields

		public CrowAttackType type => _type;

		#endregion Public Fields

		#region Public Methods

		public void Init(Animator animator) {
			_animator = animator;
			InitTearTriggerHash();
		}

		public void Cry() {
			if (!_isActive) {
				_isActive = true;
				_animator.SetTrigger(_tearTriggerHash);
			}
		}

		#endregion Public Methods

		#region Private Methods

		private void InitTearTriggerHash() {
			// The stable wrapper exposes the enum through value, and each known colour maps to the
			// matching tear trigger hash.
			switch (_type.value) {
				case CrowAttackType.Blue: {
					_tearTriggerHash = kTearBlueTriggerHash;
					break;
				}
				case CrowAttackType.Green: {
					_tearTriggerHash = kTearGreenTriggerHash;
					break;
				}
				case CrowAttackType.Pink: {
					_tearTriggerHash = kTearPinkTriggerHash;
					break;
				}
				case CrowAttackType.Red: {
					_tearTriggerHash = kTearRedTriggerHash;
					break;
				}
				case CrowAttackType.Yellow: {
					_tearTriggerHash = kTearYellowTriggerHash;
					break;
				}
				default: {
					// An unrecognised type stores the int.MinValue sentinel, and Cry still passes
					// that value to SetTrigger.
					_tearTriggerHash = kInvalidTriggerHash;
					break;
				}
			}
		}

		#endregion Private Methods

	}

}
