/*
 * Supplies a ChuFlyoutPose, read from a serialized stable enum, to the pose-reporting animator
 * behaviour base.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions
{
    public class ChuFlyoutPoseAnimatorBehaviour : BaseDriverPoseAnimatorBehaviour<ChuFlyoutPose>
    {
        [SerializeField]
        private ChuFlyoutPoseStableEnum _pose;

        protected override ChuFlyoutPose pose
        { get { return _pose.value; } }
    }
}
