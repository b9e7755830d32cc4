/*
 * Pose reaction preset for Bro. It fixes the pose type to BroPoseReactionAspect.Pose, and each
 * entry's pose defaults to TurnFront. The entries are kept in a non-generic array wrapper.
 */
using UnityEngine;
using System;
using Reactions;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Reactions/PoseReactionPresets/Bro")]
public class BroPoseReactionPreset : BasePoseReactionPreset<BroPoseReactionAspect.Pose>
{
    /// <summary>
    /// Non-generic subclass of the generic array wrapper, so the serializer can store the entries.
    /// </summary>
    [Serializable]
    public class PoseParamsArray : CustomPropertyArray<PoseParams>
    {
    }

    [Serializable]
    public class PoseParams : BasePoseParams
    {
        public override BroPoseReactionAspect.Pose pose
        {
            get { return _pose; }
        }

        [SerializeField]
        private BroPoseReactionAspect.PoseStableEnum _pose = BroPoseReactionAspect.Pose.TurnFront;
    }
                
    /// <summary>
    /// The PoseParams array is returned as BasePoseParams[] through array covariance, without a
    /// copy.
    /// </summary>
    public override BasePoseParams[] poseParams
    {
        get { return _poseParams.list; }
    }

    [SerializeField]
    private PoseParamsArray _poseParams;
}
