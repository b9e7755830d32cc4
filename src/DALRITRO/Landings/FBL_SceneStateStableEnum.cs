/*
 * Allows an FBL_SceneState to be assigned directly where this serializable wrapper is expected, by
 * wrapping it in a new instance.
 */
using System;
using UnityEngine;

namespace DALRITRO.Landings
{
[Serializable]
public class FBL_SceneStateStableEnum : StableEnum<FBL_SceneState>
{
    public static implicit operator FBL_SceneStateStableEnum(FBL_SceneState value)
    {
        return new FBL_SceneStateStableEnum()
        {
            _value = value
        };
    }
}
}
