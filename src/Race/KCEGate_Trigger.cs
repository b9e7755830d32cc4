/*
 * Decides at Init whether the gate scene may happen and, if so, spawns an inactive
 * KCEGate_Controller and subscribes to the vehicle and the fail controller. A crash while the gate
 * is required marks it started, disables the scene switcher and clears gameplay from the camera's
 * right edge. A later Lose fail then calls PrepareEvent during the fail's prepare step and Run
 * during its run step. Both conditions need the kc challenge to be incomplete and depend on the
 * completed main quest count.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
	public class KCEGate_Trigger : MonoBehaviour
	{
		private const int kDefaultRequiredCompletedQuestCount = 2;

		[SerializeField]
		private int _requiredCompletedQuestCount = 2;

		[SerializeField]
		private KCEGate_Controller _prefab;

		private bool _isSubscribed;

		private bool _isGateStarted;

		private BaseVehicleController _vehicle;

		private KCEGate_Controller _controller;

		private RaceFailController _failController;

		public bool isPossible
		{
			get
			{
				var isKCChallengeComplete = SaveManager.I.activeSlot.persistentBiomeData.kc.challenge.isComplete;
				var questManager = QuestManager.I;
				// Possible allows one quest fewer than required: with 2 required, 1 completed
				// quest and an active main quest qualify. The gate only starts on a crash once
				// isRequired holds.
				return !isKCChallengeComplete
					   && questManager.mainQuest != null
					   && questManager.completedMainQuestCount >= _requiredCompletedQuestCount - 1;
			}
		}

		private bool isRequired
		{
			get
			{
				var isKCChallengeComplete = SaveManager.I.activeSlot.persistentBiomeData.kc.challenge.isComplete;
				var questManager = QuestManager.I;
				return !isKCChallengeComplete
					   && questManager.completedMainQuestCount >= _requiredCompletedQuestCount;
			}
		}

		private void OnDestroy()
		{
			Unsubscribe();
		}

		public void Init(BaseVehicleController vehicle)
		{
			_vehicle = vehicle;
			if (isPossible || isRequired)
			{
				_failController = UnitySemiSingleton<BaseRaceManager>.I.failController;
				Spawn();
				Subscribe();
			}
		}

		private void Spawn()
		{
			_controller = Instantiate(_prefab);
			_controller.gameObject.SetActive(false);
			_controller.Init(_vehicle);
		}

		private void OnVehicleStateChanged(VehicleState state)
		{
			if (VehicleState.Crashed == state
				&& isRequired)
			{
				_isGateStarted = true;
				var manager = UnitySemiSingleton<BaseRaceManager>.I;
				manager.switcher.enabled = false;
				// Gameplay is cleared from the right camera edge onward.
				var startMoment = manager.camera.anchors[WunderCamera.Anchor.Right].x;
				_controller.PrepareGameplay(startMoment);
			}
		}

		private void OnFailPrepare(FailType type)
		{
			if (_isGateStarted && type == FailType.Lose)
			{
				var manager = UnitySemiSingleton<BaseRaceManager>.I;
				var slideData = manager.vehicle.chuDriver.crashController.slideData;
				var cutsceneLeftMoment = manager.camera.anchors[WunderCamera.Anchor.Right].x;
				// Uses whichever is further right, the slide stop or the camera edge: for example,
				// stop 120 and edge 110 give 120. An invalid slide uses the edge.
				var stopMoment = slideData.isValid
									 ? Mathf.Max(slideData.stopMoment, cutsceneLeftMoment)
									 : cutsceneLeftMoment;
				_controller.PrepareEvent(stopMoment);
			}
		}

		private void OnFailRun(FailType type)
		{
			if (_isGateStarted && type == FailType.Lose)
			{
				// The fail controller is switched off before the gate controller takes over with
				// Run.
				_failController.enabled = false;
				_controller.Run();
			}
		}

		private void Subscribe()
		{
			_isSubscribed = true;
			_failController.onPrepare += OnFailPrepare;
			_failController.onRun += OnFailRun;
			_vehicle.onStateChanged += OnVehicleStateChanged;
		}

		private void Unsubscribe()
		{
			// Skips unsubscribing if Subscribe never ran or if the race manager, which supplied
			// the fail controller, is destroyed.
			if (_isSubscribed
				&& !UnityAutoSingleton<BaseRaceManager, UnityAutoSingleton.MortalAspect>.isDestroyed)
			{
				_isSubscribed = false;
				_failController.onPrepare -= OnFailPrepare;
				_failController.onRun -= OnFailRun;
				_vehicle.onStateChanged -= OnVehicleStateChanged;
			}
		}
	}
}
