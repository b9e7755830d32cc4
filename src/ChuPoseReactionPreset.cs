/*
 * Pose reaction preset for Chu. It binds the base preset to ChuPoseReactionAspect.Pose and stores
 * its entries in a serializable wrapper, with each pose defaulting to Stand.
 */
using UnityEngine;
using System;
using Reactions;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Reactions/PoseReactionPresets/Chu")]
public class ChuPoseReactionPreset : BasePoseReactionPreset<ChuPoseReactionAspect.Pose>
{
    [Serializable]
    public class PoseParamsArray : CustomPropertyArray<PoseParams>
    {
    }

    [Serializable]
    public class PoseParams : BasePoseParams
    {
        public override ChuPoseReactionAspect.Pose pose
        {
            get { return _pose; }
        }

        [SerializeField]
        private ChuPoseReactionAspect.PoseStableEnum _pose = ChuPoseReactionAspect.Pose.Stand;
    }

    /// <summary>
    /// The wrapper's PoseParams[] is handed back as BasePoseParams[] by array covariance, so no
    /// copy is made.
    /// </summary>
    public override BasePoseParams[] poseParams
    {
        get { return _poseParams.list; }
    }

    [SerializeField]
    private PoseParamsArray _poseParams;
}
