/*
 * Turns on the crow tutorial and the vehicle horn's rings only when the main quest is the sleepers
 * quest, and forwards the tutorial's sleeper-trigger handler to callers.
 */
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;
using System;
using UnityEngine;
using Quests.SleeperInternal.Crow;

namespace Quests.SleeperInternal
{
    public class SleeperQuestContoller : MonoBehaviour
    {
        public Action onSleeperTriggerCallback => _crowTutorial.onSleeperTrigger;

        [SerializeField] private CrowTutorial _crowTutorial;

        public void Init()
        {
            Quest mainQuest = UnityAutoSingleton<QuestManager, ImmortalAspect>.I.mainQuest;

            // The Unity bool check on mainQuest skips all setup when there is no main quest.
            if( mainQuest && (QuestName.WF_Sleepers == mainQuest.questName) )
            {
                _crowTutorial.Show();
                EnableVehicleHorn();
            }
        }

        private void EnableVehicleHorn()
        {
            UnitySemiSingleton<BaseRaceManager>.I.vehicle.horn.hasRings = true;
        }
    }
}
