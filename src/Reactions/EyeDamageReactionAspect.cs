/*
 * Reaction aspect that plays a line each time the eye boss takes damage, with a fixed line for the
 * final hit. Other lines follow an index order shuffled once in Init. They cycle through every
 * entry of the container before any repeats, and later rounds reuse the same order.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;
using Reactions;

namespace Reactions
{
    public class EyeDamageReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private EyeBoss _eyeBoss;
        [SerializeField]
        private DialogueContainer _damageDialogues;
        [SerializeField]
        private Dialogue _finalDamageDialogue;

        int[] _dialogueIndecies;

        int _indirectIndex;

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);
            ShuffleDialogues();
            Subscribe();
        }

        public override void Clear()
        {
            base.Clear();
            Unsubscribe();
        }

        void OnDamage(bool isFinal)
        {
            if (isFinal)
            { Play(_finalDamageDialogue); }
            else
            {
                var dialogues = _damageDialogues.array;
                var index = _dialogueIndecies[_indirectIndex];
                var count = dialogues.Length;
                // Advances the cursor and wraps, so with three dialogues it goes 0, 1, 2, 0. The
                // container must not be empty, because the index lookup and the modulo both need
                // at least one entry.
                _indirectIndex = (_indirectIndex + 1) % count;
                var dialogue = dialogues[index];
                if (dialogue)
                { Play(dialogue); }
            }
        }

        void Subscribe()
        {
            _eyeBoss.onDamage += OnDamage;
        }
        void Unsubscribe()
        {
            _eyeBoss.onDamage -= OnDamage;
        }
        void ShuffleDialogues()
        {
            int length = _damageDialogues.array.Length;
            _dialogueIndecies = new int[length];
            for (int index = 0; index < length; index++)
            { _dialogueIndecies[index] = index; }
            _dialogueIndecies.Shuffle();
        }
    }
}
