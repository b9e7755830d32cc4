/*
 * A pooled road stones cover. When instantiated, it looks up the camera anchors and the assistance
 * manager. It reports its moment as a fixed offset past the camera's right edge, scales gaps by
 * the assisted factor only when assistance is required, and samples the surface in depth.
 */
namespace DDB {
    using Race.Environment;
    using DALRITRO.Utilities;
    using UnityEngine;
    using WunderCameraExtra;

    public class DDB_RoadStonesProxy : BaseRoadStonesProxy, IPoolable<DDB_RoadStonesProxy> {

        [SerializeField]
        float _edgeOffset = 0.5f;

        [SerializeField]
        float _assistedGapFactor = 0.75f;

        AssistanceManager _assistanceManager;
        WunderCameraAnchors _cameraAnchors;

        public IPool<DDB_RoadStonesProxy> pool { get; set; }

        /// <summary>
        /// With the right anchor at x = 20 and the default offset of 0.5, the moment is 20.5.
        /// </summary>
        protected override float moment => _cameraAnchors[ WunderCamera.Anchor.Right ].x + _edgeOffset;

        protected override float gapFactor {
            get {
                if ( !_assistanceManager.isAssistanceRequired ) {
                    return 1.0f;
                }

                return _assistedGapFactor;
            }
        }

        protected override bool SampleSurface( ref Vector2 point, BasePathGenerator pathGenerator ) {
            return pathGenerator.SampleDeep( ref point, true );
        }

        public override void OnInstantiate() {
            base.OnInstantiate();

            var raceManager = UnitySemiSingleton<BaseRaceManager>.I;
            _cameraAnchors = raceManager.camera.anchors;
            _assistanceManager = UnityAutoSingleton<AssistanceManager, UnityAutoSingleton.ImmortalAspect, AssistanceManager.ResourceAspect>.I;
        }

        public override void PushToPool() {
            // An instance with no pool assigned is not returned to any pool.
            if ( pool != null ) {
                pool.Push( this );
            }
        }
    }
}
