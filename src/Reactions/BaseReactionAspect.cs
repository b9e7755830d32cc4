/*
 * Base component for reactions that choose dialogue lines and play them through a
 * ReactionController. Init must run before Play or isActive is used, since both read the holder
 * and controller it stores.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions
{
    public abstract class BaseReactionAspect : MonoBehaviour
    {
        [SerializeField, Range(0f, 1f)]
        protected float _silenceProbability = 0.1f;

        protected ReactionAspectHolder _holder;
        protected ReactionController _controller;

        public bool isActive
        { get { return _holder.isActive && isActiveAndEnabled; } }
        public int priority
        { get { return _holder.priority; } }
        
        void Start()
        {}

        public virtual void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            _controller = controller;
            _holder = holder;
        }
        public virtual void Clear()
        {}

        protected bool Play(BaseDialogue dialogue)
        {
            // Plays only when the aspect is active and the silence roll fails. With
            // _silenceProbability 0.1, about one call in ten is dropped before the controller is
            // asked, and the result is false in that case.
            return isActive && !RandomUtility.GetLucky(_silenceProbability) && _controller.Play(dialogue, this);
        }
        /// <summary>
        /// Returns null for a missing or empty container; otherwise it returns a random element.
        /// </summary>
        protected static BaseDialogue GetRandomDialogue(DialogueContainer dialogues)
        {
            BaseDialogue dialogue = null;
            if (null != dialogues)
            {
                var array = dialogues.array;
                if (array.Length > 0)
                { dialogue = array.Random(); }
            }
            return dialogue;
        }

        public static implicit operator bool(BaseReactionAspect aspect)
        { return (null != aspect); }
    }
}
