/*
 * Plays a random dialogue when the flowers quest reports a collected flower, drawing from one
 * container for a right flower and another for a wrong one. Handlers are attached to the shared
 * quest data in Awake and removed in OnDestroy.
 */
using UnityEngine;
using Quests.FlowersInternal;
using DALRITRO.Utilities;
using Dialogues;

namespace Reactions
{
    public class FlowersQuestCollectReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private FlowersQuestSharedData _questSharedData;

        [SerializeField]
        private DialogueContainer _rightCollectDialogues;

        [SerializeField]
        private DialogueContainer _wrongCollectDialogues;

        void Awake()
        {
            Subscribe();
        }

        void OnDestroy()
        {
            // Without this the shared data's events would keep references to this destroyed
            // component's handlers.
            Unsubscribe();
        }

        void Subscribe()
        {
            _questSharedData.rightFlowerCollected += OnRightFlowerCollect;
            _questSharedData.wrongFlowerCollected += OnWrongFlowerCollect;
        }

        void Unsubscribe()
        {
            _questSharedData.rightFlowerCollected -= OnRightFlowerCollect;
            _questSharedData.wrongFlowerCollected -= OnWrongFlowerCollect;
        }

        void OnRightFlowerCollect(Quests.FlowersQuest.Color type, bool isQuestComplete)
        {
            // No right-flower line plays once the collect completes the quest.
            if(isQuestComplete)
            {
                return;
            }

            BaseDialogue dialogue = GetRandomDialogue(_rightCollectDialogues);

            Play(dialogue);
        }

        void OnWrongFlowerCollect(Quests.FlowersQuest.Color type)
        {
            BaseDialogue dialogue = GetRandomDialogue(_wrongCollectDialogues);

            Play(dialogue);
        }
    }
}
