/*
 * Groups the crow, audio controller, ground slice data, darkness materials, ambience sprites,
 * lightning controller and beach camera bounds into one serializable struct.
 */
using UnityEngine;
using WunderCameraExtra;

namespace ALDAREX {
    [System.Serializable]
    public struct CommonData {
        public ALDAREX_Crow crow;
        public ALDAREX_AudioContoller audioController;
        public FB_SurfaceSliceSharedData groundSharedData;
        public Material[] darknessMaterials;
        public SpriteRenderer[] ambienceRenderers;
        public ALDAREX_SkyLightningController lightning;
        public WunderCameraBoundsAsset beachCameraBounds;
        /// <summary>
        /// NonSerialized keeps isIntro out of Unity serialization, so every loaded copy starts with
        /// false.
        /// </summary>
        [System.NonSerialized]
        public bool isIntro;
    }
}
