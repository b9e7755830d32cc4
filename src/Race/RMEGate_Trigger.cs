using UnityEngine;

using DALRITRO.Utilities;

namespace Race
{
	/// <summary>
	/// Tells whether the RME gate may come up in this race, so the scenery generators pause near it; when it is
	/// required, the crash leads into the event scene through the race's switcher.
	/// </summary>
	public class RMEGate_Trigger : MonoBehaviour
	{
		private const int kDefaultRequiredCompletedQuestCount = 3;

		[SerializeField]
		private int _requiredCompletedQuestCount = kDefaultRequiredCompletedQuestCount;

		private BaseVehicleController _vehicle;

		private RaceFailController _failController;

		/// <summary>
		/// One quest looser than isRequired: true while a main quest is active and its completion
		/// would make the gate required.
		/// </summary>
		public bool isPossible
		{
			get
			{
				var isComplete = SaveManager.I.activeSlot.persistentBiomeData.rm.challenge.isComplete;
				var questManager = QuestManager.I;
				return !isComplete
					   && questManager.mainQuest != null
					   && questManager.completedMainQuestCount >= _requiredCompletedQuestCount - 1;
			}
		}

		/// <summary>
		/// The challenge is not complete and enough main quests are done.
		/// </summary>
		public bool isRequired
		{
			get
			{
				var isComplete = SaveManager.I.activeSlot.persistentBiomeData.rm.challenge.isComplete;
				return !isComplete
					   && QuestManager.I.completedMainQuestCount >= _requiredCompletedQuestCount;
			}
		}

		public void Init(BaseVehicleController vehicle)
		{
			_vehicle = vehicle;
			if (isPossible || isRequired)
			{
				_failController = UnitySemiSingleton<BaseRaceManager>.I.failController;
				_failController.onRun += OnFailRun;
			}
		}

		private void OnFailRun(FailType type)
		{
			if (FailType.Lose == type && isRequired)
			{
				// The usual fail flow would load the landing; the gate leads on to the event scene instead.
				_failController.enabled = false;
				UnitySemiSingleton<BaseRaceManager>.I.switcher.Switch(RaceSceneSwitcher.Destination.Next);
			}
		}
	}
}
