/*
 * Restricts the quest-and-obstacle trigger so that a mirage is possible only while the current
 * main quest has the configured name. It also seeds the obstacle countdown from a serialized extra
 * count. Init must run before the trigger is activated, because it sets the counter that the base
 * obstacle handler decrements.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Mirage
{
    /// <summary>
    /// Base class for <see href="BaseMirageController"/> triggers which uses name
    /// to identify the quest mirage should be triggered within.
    /// </summary>
    public abstract class BaseMirageTriggerByName : BaseMirageTrigger
    {
        [SerializeField]
        protected QuestNameStableEnum _questName = default;
        /// <summary>
        /// The base handler fires once the counter drops below zero. So 0 means the first obstacle
        /// passed after the quest threshold triggers, and 2 means the third.
        /// </summary>
        [SerializeField, Tooltip("How many extra obstacles (apart from the quest one) must be passed before Mirage is triggered.")]
        protected int _extraPassObstacleCount = 0;

        public override bool isPossible 
        {
            get { return base.isPossible && isPossibleInternal; }
        }

        private bool isPossibleInternal
        {
            get
            {
                Quest mainQuest = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.mainQuest;
                
                // Unity's object-to-bool check makes this false when there is no main quest.
                return mainQuest && mainQuest.questName == (QuestName)_questName;
            }
        }

        public override void Init(System.Action onTrigger)
        {
            base.Init(onTrigger);
            InitRequiredPassesObstaclesCount();
        }

        private void OnValidate()
        {
            _extraPassObstacleCount = Mathf.Max(_extraPassObstacleCount, 0);
        }

        private void InitRequiredPassesObstaclesCount() => _requiredPassedObstacles = _extraPassObstacleCount;
    }
}
