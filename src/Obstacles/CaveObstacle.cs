/*
 * Runs a timed cave challenge: once spawned it chains pooled cave sections, waits for the vehicle
 * to pass the section point, then warns, shows one required modificator and gives the player a
 * reaction window to use it. OnInstantiate captures race-manager objects, registers the parallax
 * layer that parents the sections, and subscribes OnModificatorUse to the static
 * BaseModificator.onAnyUse event. The warning, designation and finish steps are each scheduled by
 * the step before, with delays from the preset. _passState links the timer and the use handler:
 * OnModificatorUse acts only while it is Passive, and Finish acts only on Success or Passive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DALRITRO.Utilities;
using WunderCameraExtra;

using Random = UnityEngine.Random;

namespace Obstacles
{
	public class CaveObstacle : BaseUsualObstacle
	{
		/// <summary>
		/// A near-zero transition length makes the mixer snapshot switch almost at once.
		/// </summary>
		private const float kSnapshotTransitionDuration = 0.01f;

		private static readonly int kWarningTriggerHash = Animator.StringToHash("IsWarning");
		private static readonly int kDesignateTriggerHash = Animator.StringToHash("IsDesignating");
		private static readonly int kIdleTriggerHash = Animator.StringToHash("IsIdling");
		private static readonly int kDefaultStateHash = Animator.StringToHash("Idle");

		private static readonly Vector3 kVector3Zero = Vector3.zero;
		/// <summary>
		/// Fallback candidates for the requested modificator when no master slot holds one of these
		/// five kinds.
		/// </summary>
		private static readonly ModificatorName[] kModificators = new ModificatorName[]
		{
			ModificatorName.Bumper,
			ModificatorName.Jumper,
			ModificatorName.Booster,
			ModificatorName.Brake,
			ModificatorName.Propeller,
		};

		[SerializeField]
		private CaveObstaclePreset _preset;

		[SerializeField]
		private WunderCameraParallaxLayer _parallaxLayer;

		[SerializeField]
		private Collider2D _damager;

		[SerializeField]
		private Transform _sectionPoint;

		[SerializeField]
		private UnityEngine.Rendering.PostProcessing.PostProcessVolume _effectVolume;

		[Header("Display")]
		[SerializeField]
		private Transform _display;

		[SerializeField]
		private SpriteRenderer _modificatorSprite;

		[SerializeField]
		private Animator _animator;

		[Header("Audio")]
		[SerializeField]
		private AudioMixerSnapshot _normalSnapshot;

		[SerializeField]
		private AudioMixerSnapshot _caveSnapshot;

		[SerializeField]
		private AudioSource _hitBumperAudio;

		private CaveSectionPool _sectionsPool;

		/// <summary>
		/// Filled by SetRequestedModificator and emptied in OnPush, so candidates from an earlier
		/// cave never carry over.
		/// </summary>
		private List<ModificatorName> _activeModificators = new List<ModificatorName>(0x8);

		private GameObject _gameObject;
		private Transform _parallaxRoot;
		private Transform _effectTransform;
		private Transform _damagerTransform;
		private Transform _vehicleTransform;
		private ModificatorName _requestedModificator;
		private ModificatorController _modificatorController;
		private MasterModificatorSlotsController _masterSlotsController;
		private WunderCameraAnchors _anchors;
		private CaveSection _lastSection;
		/// <summary>
		/// Set once the warning time has passed; from then on SpawnSection pops solid sections
		/// instead of random ones.
		/// </summary>
		private bool _wasWarned;

		public override UsualObstacleType type
		{
			get { return UsualObstacleType.Cave; }
		}

		/// <summary>
		/// Restores normal audio in case the object is destroyed mid-cave, and removes the handler
		/// from the static event, which would otherwise keep a reference to this destroyed object.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			UpdateMixerSnapshot(_normalSnapshot);
			Unsubscribe();
		}

		/// <summary>
		/// Runs after Update each frame, so the display stays at the preset viewport point while
		/// the camera moves.
		/// </summary>
		private void LateUpdate()
		{
			UpdateDisplayPosition();
		}

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			CaptureComponents();
			InitParallaxLayer();
			InitSectionsPool();
			Subscribe();
		}

		/// <summary>
		/// The effect volume and recycler slave stay off until SetupCaveExit turns them on at the
		/// cave end; the pass state restarts as Passive so the use handler and Finish can act
		/// again.
		/// </summary>
		public override void OnPop()
		{
			base.OnPop();
			_gameObject.SetActive(true);
			_effectVolume.enabled = false;
			_recyclerSlave.state = false;
			_passState = UsualObstaclePassState.Passive;
		}

		/// <summary>
		/// Returns the animator to Idle and clears the warning flag, the requested modificator and
		/// the candidates, so a pooled instance starts fresh.
		/// </summary>
		public override void OnPush()
		{
			base.OnPush();
			AnimatorUtility.PlayDefaults(_animator, kDefaultStateHash);
			_gameObject.SetActive(false);
			_damager.enabled = false;
			_recyclerSlave.state = false;
			_requestedModificator = ModificatorName.None;
			_wasWarned = false;
			_activeModificators.ClearIfNotEmpty();
		}

		/// <summary>
		/// The spawn point is moved along x by startOffset before base placement; the parallax root
		/// is reset so the sections start relative to the obstacle.
		/// </summary>
		public override void OnSpawn(Vector2 point)
		{
			point.x += _preset.startOffset;
			base.OnSpawn(point);
			_parallaxRoot.localPosition = kVector3Zero;
			SpawnSection(_sectionPoint.position);
			StartCoroutine(DetectVehicleEntrance());
		}

		/// <summary>
		/// Polls once per frame until the vehicle's x passes the section point's x; e.g. with the
		/// point at 120, a vehicle at 119.8 keeps it waiting, and at 120.1 OnVehicleEnter is called
		/// once and the coroutine ends.
		/// </summary>
		private IEnumerator DetectVehicleEntrance()
		{
			var vehicleEntered = false;

			while (!vehicleEntered)
			{
				vehicleEntered = _sectionPoint.position.x < _vehicleTransform.position.x;
				yield return null;
			}

			OnVehicleEnter();
		}

		private void OnVehicleEnter()
		{
			UpdateMixerSnapshot(_caveSnapshot);
			ShowWarning();
		}

		private void CaptureComponents()
		{
			_transform = transform;
			_effectTransform = _effectVolume.transform;

			var raceManager = UnitySemiSingleton<BaseRaceManager>.I;
			var vehicle = raceManager.vehicle;
			_damagerTransform = _damager.transform;
			_vehicleTransform = vehicle.transform;
			_modificatorController = vehicle.modificatorController;
			_masterSlotsController = raceManager.masterSlotsController;
			_anchors = raceManager.camera.anchors;
			_gameObject = gameObject;
		}

		/// <summary>
		/// First of a chain: warning, then idle after warningTime, then designation after
		/// designationDelay, then Finish after reactTime.
		/// </summary>
		private void ShowWarning()
		{
			_animator.SetTrigger(kWarningTriggerHash);
			this.Invoke(ScheduleModificatorShow, _preset.warningTime);
		}

		private void ScheduleModificatorShow()
		{
			_wasWarned = true;
			_animator.SetTrigger(kIdleTriggerHash);
			this.Invoke(ShowModificator, _preset.designationDelay);
		}

		private void ShowModificator()
		{
			_animator.SetTrigger(kDesignateTriggerHash);
			SetRequestedModificator();
			// A requested modificator that is already in use when it is shown counts as an
			// immediate success.
			CheckIsModificatorInUse();
			this.Invoke(Finish, _preset.reactTime);
		}

		private void CheckIsModificatorInUse()
		{
			var usedModificator = _modificatorController.GetModificator(_requestedModificator);

			if (null != usedModificator && usedModificator.isUsed)
			{
				_passState = UsualObstaclePassState.Success;
			}
		}

		/// <summary>
		/// Passive here means the reaction window ran out without the requested use; any other
		/// state falls through with no action.
		/// </summary>
		private void Finish()
		{
			switch (_passState)
			{
				case UsualObstaclePassState.Success:
					AffectModificators();
					PrepareCaveExit();
					break;
				case UsualObstaclePassState.Passive:
					PassTriggerHelper.SetFailureIfRequired(ref _passState);
					DamageVehicle();
					PrepareCaveExit();
					break;
			}
		}

		/// <summary>
		/// The last section goes back to the pool, then the exit point and effect volume move to
		/// where it stood, the pass is reported and normal audio is restored.
		/// </summary>
		private void PrepareCaveExit()
		{
			DisableLastSection();
			SetupCaveExit();
			UsualObstaclePassInformer.InformOnPass(this);
			UpdateMixerSnapshot(_normalSnapshot);
		}

		/// <summary>
		/// Enabling the recycler slave at the last section's position puts the recycling point at
		/// the cave's end; the post-process volume is turned on at the same spot.
		/// </summary>
		private void SetupCaveExit()
		{
			var lastSectionPosition = _lastSection.transform.position;

			_recyclerSlave.transform.position = lastSectionPosition;
			_recyclerSlave.state = true;

			_effectTransform.position = lastSectionPosition;
			_effectVolume.enabled = true;
		}

		private void DisableLastSection()
		{
			_lastSection.PushToPool();
		}

		/// <summary>
		/// The hit comes from enabling the damager collider at the vehicle's current position.
		/// </summary>
		private void DamageVehicle()
		{
			_damagerTransform.position = _vehicleTransform.position;
			_damager.enabled = true;
		}

		/// <summary>
		/// Collects the modificator kinds in the master slots, keeps those that
		/// IsAvailableModificator accepts and picks one at random. For example, slots holding
		/// Booster, nothing and Brake give the candidates [Booster, Brake]. Two Booster slots would
		/// add Booster twice, which doubles its chance. With no candidates the pick comes from
		/// kModificators.
		/// </summary>
		private void SetRequestedModificator()
		{
			var slots = System.Linq.Enumerable.ToArray(_masterSlotsController.slots);

			for (int i = 0, ii = slots.Length; i < ii; i++)
			{
				var slot = slots[i];

				if (null == slot)
				{
					continue;
				}

				var modificatorController = slot.controller;

				if (null == modificatorController)
				{
					continue;
				}

				var modificatorName = slot.controller.name;

				if (!IsAvailableModificator(modificatorName))
				{
					continue;
				}

				_activeModificators.Add(modificatorName);
			}

			var isActiveModificatorsEmpty = _activeModificators.IsNullOrEmpty();

			_requestedModificator = isActiveModificatorsEmpty
				? kModificators.Random()
				: _activeModificators.Random();

			_modificatorSprite.sprite = _preset.GetModificatorSprite(_requestedModificator);
		}

		private bool IsAvailableModificator(ModificatorName modificator)
		{
			switch (modificator)
			{
				case ModificatorName.Booster:
				case ModificatorName.Brake:
				case ModificatorName.Bumper:
				case ModificatorName.Jumper:
				case ModificatorName.Propeller:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Ignored while pooled, once the outcome has left Passive, or before any modificator has
		/// been requested. A matching use marks success and leaves the exit to Finish when the
		/// timer ends; any other use damages the vehicle and exits the cave at once.
		/// </summary>
		private void OnModificatorUse(ModificatorName usedModificator)
		{
			if (isInPool || _passState != UsualObstaclePassState.Passive || ModificatorName.None == _requestedModificator)
			{
				return;
			}

			if (_requestedModificator == usedModificator)
			{
				_passState = UsualObstaclePassState.Success;
				return;
			}

			DamageVehicle();
			PassTriggerHelper.SetFailureIfRequired(ref _passState);
			PrepareCaveExit();
		}

		/// <summary>
		/// Sections come from the random pool until the warning has passed, then from the solid
		/// pool. SpawnSection is passed to each section as its callback, so a section can ask for
		/// the next one at a position it supplies; _lastSection always holds the newest.
		/// </summary>
		private void SpawnSection(Vector3 position)
		{
			var section = _wasWarned
				? _sectionsPool.PopSolid()
				: _sectionsPool.PopRandom();

			_lastSection = section;
			section.Init(SpawnSection);
			section.OnSpawn(position);
		}

		/// <summary>
		/// Both pool sizes and both prefab sets come from the preset; sections are parented under
		/// the parallax layer's transform.
		/// </summary>
		private void InitSectionsPool()
		{
			var parentNode = _parallaxRoot;
			var sectionsPrefabs = _preset.sectionsPrefabs;
			var solidPrefabs = _preset.solidPrefabs;

			_sectionsPool = new CaveSectionPool(
				_preset.randomSectionsPoolSize, sectionsPrefabs,
				_preset.solidSectionsPoolSize, solidPrefabs,
				parentNode);
		}

		private void InitParallaxLayer()
		{
			var cameraParallax = UnitySemiSingleton<BaseRaceManager>.I.cameraParallax;
			cameraParallax.Add(_parallaxLayer);
			_parallaxRoot = _parallaxLayer.transform;
		}

		private void UpdateDisplayPosition()
		{
			var point = _anchors.GetWorldPoint(_preset.displayViewportPos);
			_display.position = point;
		}

		/// <summary>
		/// Only Bumper has an effect: the vehicle's bumper is released through Unuse and the hit
		/// sound plays.
		/// </summary>
		private void AffectModificators()
		{
			switch (_requestedModificator)
			{
				case ModificatorName.Bumper:
					var bumper = _modificatorController.GetModificator(ModificatorName.Bumper);
					bumper.Unuse();
					_hitBumperAudio.Play();
					break;
			}
		}

		/// <summary>
		/// A null snapshot is skipped, so either snapshot field may be left unassigned.
		/// </summary>
		private void UpdateMixerSnapshot(AudioMixerSnapshot snapshot)
		{
			if (null != snapshot)
			{
				snapshot.TransitionTo(kSnapshotTransitionDuration);
			}
		}

		private void Subscribe()
		{
			BaseModificator.onAnyUse += OnModificatorUse;
		}

		private void Unsubscribe()
		{
			BaseModificator.onAnyUse -= OnModificatorUse;
		}
	}
}
