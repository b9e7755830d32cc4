/*
 * A serializable StableEnum wrapper for WFL_SceneState. The implicit operator lets a plain enum
 * value be assigned, creating a new wrapper each time.
 */
using System;

namespace DALRITRO.Landings
{
    [Serializable]
    public class WFL_SceneStateStableEnum : StableEnum<WFL_SceneState>
    {
        public static implicit operator WFL_SceneStateStableEnum(WFL_SceneState value)
        {
            return new WFL_SceneStateStableEnum
            {
                _value = value
            };
        }
    }
}
