/*
 * Plays a line whenever a listed quest makes progress. The line comes either from lines filed
 * under the quest or from lines keyed by how many steps remain out of those required. The progress
 * event is static on QuestManager, so it fires for every quest and is filtered here by the
 * configured quest list.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class QuestObstacleDoneReactionAspect : BaseReactionAspect
    {
        [UnityEngine.Range(0f, 1f)]
        [SerializeField]
        private float _countVsSpecialRatio = 0.5f;

        [SerializeField]
        private QuestNameContainer _quests;
        [SerializeField]
        private CountDialogueContainer _doneCountDialogues;
        [SerializeField]
        private QuestObstacleDialogueContainer _doneQuestDialogues;

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);
        
            Subscribe();
        }

        public override void Clear()
        {
            base.Clear();

            Unsubscribe();
        }

        private BaseDialogue GetRandomDoneSpecialDialogue(QuestName questName)
        {
            BaseDialogue[] dialogues = null;
            if (_doneQuestDialogues && _doneQuestDialogues.TryGet(questName, out dialogues) && dialogues.Length > 0)
            {
                return dialogues.Random();
            }

            return null;
        }

        private BaseDialogue GetRandomDoneCountDialogue(Quest quest)
        {
            // For a quest needing 5 steps with 2 still left, the key is remain 2, total 5. A pair
            // with no entry yields null.
            CountDialogueContainer.RemainCountData data = new CountDialogueContainer.RemainCountData()
            {
                remain = quest.remainStepCount,
                total = quest.requiredStepCount
            };

            BaseDialogue result = null;

            BaseDialogue[] dialogues = null;
            if (_doneCountDialogues && _doneCountDialogues.TryGet(data, out dialogues) && dialogues.Length > 0)
            {
                result = dialogues.Random();
            }

            return result;
        }

        private BaseDialogue GetRandomDoneDialogue(Quest quest)
        {
            BaseDialogue result = null;
            BaseDialogue special = GetRandomDoneSpecialDialogue(quest.questName);

            // A lucky roll with a special line available keeps the special. Otherwise the
            // count-based line is tried, and if that is null the special is used, which may also
            // be null.
            if (!RandomUtility.GetLucky(_countVsSpecialRatio) || !special)
            {
                result = GetRandomDoneCountDialogue(quest);
            }

            if (!result)
            {
                result = special;
            }

            return result;
        }

        private void OnProgress(Quest quest)
        {
            // The quest reference is checked, but _quests is used without a check, so it must be
            // assigned.
            if (quest && _quests.Contains(quest.questName))
            {
                BaseDialogue dialogue = GetRandomDoneDialogue(quest);
                if (dialogue)
                {
                    Play(dialogue);
                }
            }
        }

        private void Subscribe()
        {
            QuestManager.onQuestProgressed += OnProgress;
        }

        private void Unsubscribe()
        {
            QuestManager.onQuestProgressed -= OnProgress;
        }
    } 
}
