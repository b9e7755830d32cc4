/*
 * Base for reactions to quest obstacles passed in a given state, with subclasses supplying that
 * state through requiredState. It listens to the static pass event and plays a line only when the
 * obstacle's state matches, its quest is in the configured list, and that quest is currently
 * active. The line is either one filed under the quest or a generic one, chosen by a weighted roll
 * that falls back to the other kind.
 */
using UnityEngine;
using DALRITRO.Utilities;
using UnityEngine.Serialization;

namespace Reactions 
{
    public abstract class QuestObstacleBaseFailReactionAspect : BaseReactionAspect
    {
        [UnityEngine.Range(0f, 1f)]
        [SerializeField]
        protected float _regularVsSpecialRatio = 0.5f;

        [SerializeField]
        protected QuestNameContainer _quests;
        /// <summary>
        /// FormerlySerializedAs lets assets saved under the old field names load into these fields.
        /// </summary>
        [FormerlySerializedAs("_missQuestDialogues")][SerializeField]
        protected QuestObstacleDialogueContainer _failQuestDialogues;
        [FormerlySerializedAs("_missRegularDialogues")][SerializeField]
        protected DialogueContainer _failRegularDialogues;

        protected abstract QuestObstaclePassState requiredState { get; }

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

        private BaseDialogue GetRandomMissRegularDialogue()
        {
            BaseDialogue result = null;
            if (_failRegularDialogues)
            {
                BaseDialogue[] dialogues = _failRegularDialogues.array;
                if (dialogues.Length > 0)
                {
                    result = dialogues.Random();
                }
            }

            return result;
        }

        private BaseDialogue GetRandomMissSpecialDialogue(QuestName questName)
        {
            BaseDialogue[] dialogues = null;
            if (_failQuestDialogues && _failQuestDialogues.TryGet(questName, out dialogues) && dialogues.Length > 0)
            {
                return dialogues.Random();
            }

            return null;
        }

        private BaseDialogue GetRandomMissDialogue(QuestName questName)
        {
            BaseDialogue result = null;
            BaseDialogue special = GetRandomMissSpecialDialogue(questName);

            // The special line is drawn first, and the regular pool is used when the roll fails or
            // no special exists. A true roll with a special gives the special, and a false roll
            // gives a regular. A false roll with an empty regular pool falls back to the special.
            // No special and no regular gives null.
            if (!RandomUtility.GetLucky(_regularVsSpecialRatio) || !special)
            {
                result = GetRandomMissRegularDialogue();
            }

            if (!result)
            {
                result = special;
            }

            return result;
        }

        private void OnPass(IQuestObstacle obstacle)
        {
            if (obstacle != null && obstacle.passState == requiredState && _quests.Contains(obstacle.questName))
            {
                Quest quest = QuestManager.I.GetQuest(obstacle.questName);

                if (quest != null && quest.state == QuestState.Active)
                {
                    BaseDialogue dialogue = GetRandomMissDialogue(obstacle.questName);
                    if (dialogue)
                    {
                        Play(dialogue);
                    }
                }
            }
        }

        private void Subscribe()
        {
            QuestObstaclePassInformer.onPass += OnPass;
        }

        private void Unsubscribe()
        {
            QuestObstaclePassInformer.onPass -= OnPass;
        }
    }
}
