/*
 * A state machine behaviour that reports a fixed state value of type T to its owner whenever its
 * animator state is entered. An entry can happen before the owner has called Init. Each such entry
 * bumps a static counter, and the instance stores the counter's new value. Init replays the cached
 * state only for the instance whose stored value equals the counter, which is the most recent
 * entry. If A and then B are entered before init, A stores 0 and B stores 1, so only B's Init
 * invokes the callback.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Race
{
    public abstract class FerreBackpackBaseAnimatorBehaviour<T> : StateMachineBehaviour where T : struct, IFormattable, IConvertible, IComparable
    {
        // Definitions

        private const int kInitLateInitIndex = -1;

        // Variables

        private T _cachedState;
        private Action<T> _onStateChanged;

        /// <summary>
        /// Static fields of a generic class are separate for each type argument, so this counter is
        /// shared only among behaviours with the same T.
        /// </summary>
        private static int _lateInitLastIndex = kInitLateInitIndex;
        private int _lateInitIndex = kInitLateInitIndex;

        // Properties

        protected abstract T state { get; }

        // Functions

        public virtual void Init(Action<T> onStateChanged)
        {
            _onStateChanged = onStateChanged;

            _cachedState = state;

            // A counter of -1 means no early entry is waiting to be replayed.
            if ((_lateInitLastIndex > kInitLateInitIndex) && _lateInitIndex == _lateInitLastIndex)
            {
                _onStateChanged.InvokeSafe(_cachedState);
            }
        }

        // StateMachineBehaviour Functions

        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            if (_onStateChanged != null)
            {
                _onStateChanged(_cachedState);
                // Once a callback has fired, the counter goes back to -1 so no earlier entry is
                // replayed later.
                _lateInitLastIndex = kInitLateInitIndex;
                return;
            }

            _lateInitLastIndex++;
            _lateInitIndex = _lateInitLastIndex;
        }
    }
}
