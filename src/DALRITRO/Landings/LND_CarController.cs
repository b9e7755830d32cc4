/*
 * Drives one car in the landing scene. The owning manager calls Init once, then switches the car
 * between break, repair and work states; each switch fires an animator trigger, locks or unlocks
 * the kickable part, and starts or stops sounds. Init must run before the other calls, because it
 * stores the owner and the input manager that the kick and repair-complete callbacks use. When
 * repair completes, the animation controller calls back into this class, which vibrates the
 * controllers and plays the ignition sound.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_CarController : MonoBehaviour
	{
		[SerializeField] protected CarNameStableEnum _carName;
		[SerializeField] protected Animator _animator;
		[SerializeField] protected KickableMaster _kickable;
		[SerializeField] private Transform _root;
		[SerializeField] private GameObject _sideCar;
		[Header("Horn")]
		[SerializeField] private ExpandableRing _hornRings;
		[SerializeField] private Canvas _hornRingsCanvas;
		[SerializeField] private float _hornDuration = 3f;
		[SerializeField] private float _ringInterval = 0.2f;
		[SerializeField] private Vector2 _ringStartSize = new Vector2(0.1f, 0.1f);
		[SerializeField] private Vector2 _ringEndSize = new Vector2(0.9f, 0.9f);
		[SerializeField] private LND_CarAudioController _audioControl;
		[SerializeField] private LND_CarAnimationController _animControl;
		[Header("Vibro")]
		[SerializeField] private float _vibroLevel = 0.5f;
		[SerializeField] private float _vibroDuration = 1f;

		protected LND_CarManager _owner;
		protected InputManager _inputManager;

		/// <summary>
		/// Trigger names are hashed once per class, so animator calls don't look up strings each
		/// time.
		/// </summary>
		protected static readonly int kBreakTriggerHash = Animator.StringToHash("Break");
		protected static readonly int kWorkTriggerHash = Animator.StringToHash("Work");
		protected static readonly int kRepairTriggerHash = Animator.StringToHash("Repair");

		public CarName carName => _carName.value;
		public Transform root => _root;

		public virtual void Init(LND_CarManager owner)
		{
			_owner = owner;
			_inputManager = InputManager.I;

			// With a null camera the ring canvas is neither assigned a camera nor activated here.
			InitRings(owner.cam);
			InitSideCar();
			_animControl.Init(OnRepairComplete);
		}

		private void InitRings(Camera camera)
		{
			if (camera == null) return;

			_hornRingsCanvas.worldCamera = camera;
			_hornRingsCanvas.gameObject.SetActive(true);
		}

		public void SetSideCarActive(bool isActive)
		{
			_sideCar.SetActive(isActive);
		}

		private void InitSideCar()
		{
			var coopMode = CoopManager.I.mode;

			switch (coopMode)
			{
				case CoopMode.Coop:
					SetSideCarActive(true);
					break;

				// Any mode other than Coop hides the side car.
				default:
					SetSideCarActive(false);
					break;
			}
		}

		public virtual void Enable()
		{
			gameObject.SetActive(true);
		}

		public virtual void Disable()
		{
			gameObject.SetActive(false);
		}

		public virtual void Pull()
		{
			// Only pulling locks the kickable part; StopPull, Break, Repair and Work all unlock
			// it.
			_kickable.Lock();
		}

		public virtual void StopPull()
		{
			_kickable.Unlock();
		}

		public virtual void Break()
		{
			_animator.SetTrigger(kBreakTriggerHash);
			_kickable.Unlock();
			_audioControl.StopAll();
		}

		public virtual void Repair()
		{
			_animator.SetTrigger(kRepairTriggerHash);
			_audioControl.PlayRepair();
			_kickable.Unlock();
		}

		public void Work(bool withSound)
		{
			_animator.SetTrigger(kWorkTriggerHash);
			_kickable.Unlock();
			if (withSound)
			{
				_audioControl.PlayEngine();
			}
		}

		public void Horn()
		{
			// With the serialized defaults this passes start size 0.1, end size 0.9, duration 3
			// and interval 0.2.
			_hornRings.ExpandWithFadeOut(_ringStartSize, _ringEndSize, _hornDuration, _ringInterval);
			_audioControl.PlayHorn();
		}

		public void OnKickEvent()
		{
			_owner.OnCarKicked();
		}

		/// <summary>
		/// Registered with the animation controller in Init; by default vibrates every assigned
		/// controller at level 0.5 for 1 second.
		/// </summary>
		private void OnRepairComplete()
		{
			_inputManager.VibrateAllAssigned(_vibroLevel, _vibroDuration);
			_audioControl.PlayIgnition();
		}

	}
}
