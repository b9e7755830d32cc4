/*
 * Abstract base for miss reactions. Derived classes choose which events call OnNoHit by
 * implementing Subscribe and Unsubscribe, which Init and Clear call after the base setup. OnNoHit
 * picks a random line from the serialized container and plays it if one was found.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace Reactions
{
    public abstract class ClashMissReactionAspect: BaseReactionAspect
    {
        [SerializeField]
        private DialogueContainer _dialogues;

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

        protected void OnNoHit() 
        {
            var dialogue = DialogueContainerHelper.GetRandomDialogue(_dialogues);
            if(dialogue)
            { Play(dialogue); }    
        }
        protected abstract void Subscribe();
        protected abstract void Unsubscribe();
    }
}
