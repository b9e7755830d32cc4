/*
 * Animator state behaviour that reports a pose value to a callback when its state is entered. A
 * state can be entered before Init supplies the callback, so such entries bump a static counter,
 * shared by all behaviours with the same T, and each records its sequence number. Init then fires
 * the callback at once only if this behaviour was the latest early entry since the last reset.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions
{
    public abstract class BaseDriverPoseAnimatorBehaviour<T> : StateMachineBehaviour
    where T : struct, IFormattable, IConvertible, IComparable
    {
        const int kInitLateInitIndex = -1;

        static int _lateInitLastIndex = kInitLateInitIndex;

        int _lateInitIndex = kInitLateInitIndex;

        T _cachedPose;

        Action<T> _onPose;

        protected abstract T pose
        { get; }

        public virtual void Init(Action<T> onPose)
        {
            _onPose = onPose;
            _cachedPose = pose;
            if ((kInitLateInitIndex < _lateInitLastIndex) && (_lateInitLastIndex == _lateInitIndex))
            { _onPose.InvokeSafe(_cachedPose); }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            if (null != _onPose)
            {
                _onPose(_cachedPose);
                _lateInitLastIndex = kInitLateInitIndex;
            }
            else
            {
                _lateInitLastIndex++;
                _lateInitIndex = _lateInitLastIndex;
            }
        }
    }
}
