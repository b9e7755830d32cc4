/*
 * Reaction aspect that drives the Chu driver's poses from a pose preset; Init takes the pose
 * controller from the vehicle and starts the aspect, and SetPose turns each Pose value into the
 * matching controller call.
 */
using UnityEngine;

namespace Reactions
{
    public class ChuPoseReactionAspect : BasePoseReactionAspect<ChuPoseReactionAspect.Pose, ChuPoseController>
    {
        [System.Serializable]
        public class PoseStableEnum : StableEnum<ChuPoseReactionAspect.Pose>
        {
            /// <summary>
            /// Lets a plain Pose value be assigned where a PoseStableEnum is expected, by wrapping
            /// it in a new instance.
            /// </summary>
            public static implicit operator ChuPoseReactionAspect.PoseStableEnum(ChuPoseReactionAspect.Pose value)
            {
                return new ChuPoseReactionAspect.PoseStableEnum()
                {
                    _value = value
                };
            }
        }

        public enum Pose
        {
            Stand,
            TurnLeft,
            TurnRight,
            TurnBack
        }

        [SerializeField]
        private ChuPoseReactionPreset _preset;

        protected override BasePoseReactionPreset<ChuPoseReactionAspect.Pose> basePreset
        {
            get
            {
                return _preset;
            }
        }

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);

            // Read from the vehicle after base.Init and before Run, so the aspect starts with its
            // controller in place.
            _poseController = _vehicle.chuDriver.poseController;

            Run();
        }

        protected override void SetPose(BasePoseReactionPreset<ChuPoseReactionAspect.Pose>.BasePoseParams poseParams)
        {
            // Each of the four Pose values maps to one controller call; a value outside the enum
            // does nothing.
            switch(poseParams.pose)
            {
                case Pose.Stand:
                    _poseController.Stand();
                    break;
                case Pose.TurnBack:
                    _poseController.TurnBack();
                    break;
                case Pose.TurnLeft:
                    _poseController.TurnLeft();
                    break;
                case Pose.TurnRight:
                    _poseController.TurnRight();
                    break;
            }
        }
    }
}
