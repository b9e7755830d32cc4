/*
 * Supplies a ChuPose, read from a serialized stable enum, to the pose-reporting animator behaviour
 * base.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions
{
    public class ChuPoseAnimatorBehaviour : BaseDriverPoseAnimatorBehaviour<ChuPose>
    {
        [SerializeField]
        private ChuPoseStableEnum _pose;

        protected override ChuPose pose
        { get { return _pose.value; } }
    }
}
