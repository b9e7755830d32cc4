/*
 * Lists the landing's scene states and wraps them in a serializable StableEnum subclass. Its
 * implicit conversion lets a plain KCL_SceneState be assigned wherever the wrapper is stored.
 */
using System;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public enum KCL_SceneState
    {
        Arrival,
        Usual,
        BeforeBoss,
        Boss,
        Cutscene,
        CarRide,
        Work,
        CutsceneEpilogue
    }

    [Serializable]
    public class KCL_SceneStateStableEnum : StableEnum<KCL_SceneState>
    {
        public static implicit operator KCL_SceneStateStableEnum(KCL_SceneState value)
        {
            return new KCL_SceneStateStableEnum() { _value = value };
        }
    }
}
