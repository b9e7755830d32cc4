/*
 * Loops a head-turn pose on the driver of the controller's vehicle. Init caches the driver's pose
 * controller, so it must run before Run. Run starts a coroutine that turns left and holds for a
 * random time from the first range. It then cancels the pose, waits a random time from the second
 * range, and repeats without end. Each Run call starts another loop.
 */
using System.Collections;
using UnityEngine;

namespace Reactions 
{
    public class ClashEndReactionAspect : BaseReactionAspect
    {
        private ChuPoseController _chuPoseController;

        [Header("Specific")]
        [SerializeField]
        private FloatRange _lookLeftDurationRange = new FloatRange(2, 5);
        [SerializeField]
        private FloatRange _lookAheadDurationRange = new FloatRange(0.5f, 1);

        protected ClashEndReactionAspect()
        {
            _silenceProbability = 0f;
        }

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);

            InitPoseControllers();
        }

        public void Run()
        {
            StartCoroutine(ChangePose());
        }

        private IEnumerator ChangePose()
        {
            StartPose();

            while (true)
            {
                // With the default ranges one cycle lasts between 2.5 and 6 seconds plus one
                // frame, for example 3.2 seconds held plus 0.7 seconds looking ahead.
                yield return new WaitForSeconds(_lookLeftDurationRange.Random());
                CancelPose();

                yield return new WaitForSeconds(_lookAheadDurationRange.Random());
                StartPose();

                yield return null;
            }
        }

        private void StartPose()
        {
            _chuPoseController.TurnLeft(true);
        }

        private void CancelPose()
        {
            _chuPoseController.CancelPose(false);
        }

        private void InitPoseControllers()
        {
            BaseVehicleController driverVehicle = _controller.dependency.vehicle;
            _chuPoseController = driverVehicle.chuDriver.poseController;
        }
    } 
}
