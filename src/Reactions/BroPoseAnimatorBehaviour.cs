/*
 * Supplies a BroPose, read from a serialized stable enum, to the pose-reporting animator behaviour
 * base.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions
{
    public class BroPoseAnimatorBehaviour : BaseDriverPoseAnimatorBehaviour<BroPose>
    {
        [SerializeField]
        private BroPoseStableEnum _pose;

        protected override BroPose pose
        { get { return _pose.value; } }
    }
}
