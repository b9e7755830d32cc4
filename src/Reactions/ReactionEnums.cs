/*
 * Serializable stable enum wrappers for ChuPose and BroPose, each with an implicit conversion that
 * wraps a raw enum value in a new instance.
 */
using System;
using UnityEngine;

namespace Reactions
{
    [Serializable]
    public class ChuPoseStableEnum : StableEnum<ChuPose>
    {
        public static implicit operator ChuPoseStableEnum(ChuPose value)
        {
            return new ChuPoseStableEnum() { _value = value };
        }
    }
    [Serializable]
    public class BroPoseStableEnum : StableEnum<BroPose>
    {
        public static implicit operator BroPoseStableEnum(BroPose value)
        {
            return new BroPoseStableEnum() { _value = value };
        }
    }
}
