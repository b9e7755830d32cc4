/*
 * Plays a line when the bubble or rainy power-up switches on, mirroring PowerUpEndedReactionAspect
 * but reacting to true states. Each power-up has its own container and its own last-picked index,
 * passed by ref so the pick for one never affects the other. Both events are static, so Clear must
 * unsubscribe.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class PowerUpTakenReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private DialogueContainer _bubbleDialogues;
        [SerializeField]
        private DialogueContainer _rainyDialogues;

        /// <summary>
        /// Starts at -1 so the first pick has no real previous index to exclude.
        /// </summary>
        private int _prevBubbleDialogueIndex = -1;
        private int _prevRainyDialogueIndex = -1;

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

        private void OnBubbleChanged(bool state)
        {
            if (!state)
            {
                return;
            }

            PlayRandom(_bubbleDialogues, ref _prevBubbleDialogueIndex);
        }

        private void OnRainyChanged(bool state)
        {
            if (!state)
            {
                return;
            }

            PlayRandom(_rainyDialogues, ref _prevRainyDialogueIndex);
        }

        private void PlayRandom(DialogueContainer container, ref int prevIndex)
        {
            if (container)
            {
                BaseDialogue[] dialogues = container.array;
                int length = dialogues.Length;

                if (length > 0)
                {
                    int index = 0;

                    if (length > 1)
                    {
                        // Assigns the same value to the local index and, through the ref, to this
                        // power-up's field, so the next call passes it as the value to exclude.
                        // This step is skipped when there is only one dialogue, which is then
                        // always index 0.
                        index = prevIndex = RandomUtility.RandomExcept(0, length, prevIndex);
                    }

                    BaseDialogue dialogue = dialogues[index];
                    Play(dialogue);
                }
            }
        }

        private void Subscribe()
        {
            BubblePowerup.onStateChange += OnBubbleChanged;
            RainyPowerup.onStateChange += OnRainyChanged;
        }

        private void Unsubscribe()
        {
            BubblePowerup.onStateChange -= OnBubbleChanged;
            RainyPowerup.onStateChange -= OnRainyChanged;
        }
    } 
}
