using System.Diagnostics.CodeAnalysis;
using DALRITRO.Utilities;

namespace Mirage
{
    /// <summary>
    /// Base class for mirage controlled by <see href="BaseMirageController"/> inheritors.
    /// </summary>
    public abstract class BaseMirage : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Optional: when unset, the derived mirages skip registering a parallax layer.
        /// </summary>
        [UnityEngine.SerializeField, Optional]
        protected WunderCameraExtra.WunderCameraParallaxLayer _parallaxLayer;
        protected UnityEngine.GameObject _gameObject;
        protected UnityEngine.Transform _transform;
        protected BaseWait _wait;
        protected WunderCamera _camera;
        protected WunderCameraAnchors _anchors;

        /// <summary>
        /// Returns <see href="WunderCameraExtra.WunderCameraParallaxLayer"/> used by the instance.
        /// </summary>
        public WunderCameraExtra.WunderCameraParallaxLayer parallaxLayer => _parallaxLayer;
        /// <summary>
        /// Returns a wait handle which can be used to wait until mirage ends.
        /// </summary>
        public BaseWait wait => _wait;
        protected abstract BaseMiragePreset basePreset { get; }

        /// <summary>
        /// Spawns the mirage at specified <paramref name="point"/>.
        /// </summary>
        /// <param name="point">World point new spawned instance will be put at.</param>
        public virtual void Spawn(UnityEngine.Vector3 point)
        {
            _gameObject.SetActive(true);
            _transform.position = point;
        }

        /// <summary>
        /// Stops mirage covering shot and reverts it's state.
        /// </summary>
        public virtual void Stop()
        {
        }

        /// <summary>
        /// The wait handle is created in the constructor, so wait is never null even before
        /// InitInternal runs.
        /// </summary>
        protected BaseMirage()
        {
            _wait = CreateWait();
        }

        /// <summary>
        /// Must run before Spawn or the zoom methods, because it caches the object, transform,
        /// camera and anchors they use. The object starts inactive until Spawn.
        /// </summary>
        protected void InitInternal()
        {
            BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;

            _gameObject = gameObject;
            _transform = transform;
            _camera = raceManager.camera;
            _anchors = _camera.anchors;

            _gameObject.SetActive(false);
        }

        /// <summary>
        /// Zoom-in uses the inverse of the preset zoom, so it undoes ZoomOut. With the default
        /// 0.78, the factors are 0.78 out and about 1.28 in.
        /// </summary>
        protected void ZoomIn()
        {
            float zoomFactor = 1f / basePreset.zoom;
            float delay = basePreset.zoomInDelay;
            float duration = basePreset.zoomInDuration;

            WunderCameraHelper.DoRelativeZoom(_camera, zoomFactor, duration, delay);
        }

        /// <summary>
        /// Applies the preset zoom factor relative to the current zoom; ZoomIn applies the inverse
        /// to restore it.
        /// </summary>
        protected void ZoomOut()
        {
            float zoomFactor = basePreset.zoom;
            float delay = basePreset.zoomOutDelay;
            float duration = basePreset.zoomOutDuration;

            WunderCameraHelper.DoRelativeZoom(_camera, zoomFactor, duration, delay);
        }

        protected abstract BaseWait CreateWait();

        /// <summary>
        /// Base wait handle which keeps waiting while the mirage is running.
        /// </summary>
        public abstract class BaseWait : UnityEngine.CustomYieldInstruction
        {
            protected BaseWait()
            {
            }
        }

        /// <summary>
        /// Gives each concrete wait a typed owner, so keepWaiting can read that mirage's private
        /// state.
        /// </summary>
        protected abstract class Wait<M> : BaseWait where M : BaseMirage
        {
            protected M _owner;

            public Wait(M owner)
            {
                _owner = owner;
            }
        }
    }
}
