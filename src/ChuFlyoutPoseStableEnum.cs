/*
 * Serializable stable wrapper for ChuFlyoutPose; the implicit operator lets a plain value be
 * assigned directly.
 */
using System;

[Serializable]
public class ChuFlyoutPoseStableEnum : StableEnum<ChuFlyoutPose>
{
	public static implicit operator ChuFlyoutPoseStableEnum(ChuFlyoutPose value)
	{
		return new ChuFlyoutPoseStableEnum { _value = value };
	}
}
