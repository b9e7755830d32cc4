/*
 * Blends the camera toward per-destination follow influence and zoom as the boss machine covers
 * its distance. Setting destination records the current machine distance as the blend span and the
 * current influence and zoom as the start values. Each LateUpdate maps the remaining absolute
 * distance between start and target and smooths the result. The component starts disabled, and
 * Init must run before destination is set, because the setter reads _followerTarget.
 */
using UnityEngine;
using WunderCameraExtra;
using SC.Math;

public class GFB_BearBossCameraController : MonoBehaviour
{
    [SerializeField] private GFB_Machine _machine;
    [SerializeField] private Transform _cameraFollowPoint;

    [SerializeField] private float _zoomPointThreshold = 0.05f;
    [SerializeField] private float _influencePointThreshold = 0.05f; 

    [SerializeField, Range(0f, 1f)] private float _zoomSmoothing = 0.5f;
    [SerializeField, Range(0f, 1f)] private float _influenceSmoothing = 0.5f;

    #region Camera Data

    [SerializeField] private CameraFollowData _closeData = CameraFollowData.Default;
    [SerializeField] private CameraFollowData _distantData = CameraFollowData.Default;
    [SerializeField] private CameraFollowData _offscreenData = CameraFollowData.Default;

    #endregion Camera Data

    private WunderCamera _camera;
    private WunderCameraFollower _cameraFollower;

    private WunderCameraExtra.TransformFollowerTarget _followerTarget;

    private GFB_BearBossHelper.Point _destination = GFB_BearBossHelper.Point.None;
    private CameraFollowData _currentFollowData;
    
    private float _currentInfluenceDistance;

    private float _sourceInfluence;
    private float _smoothedInfluence;

    private float _currentLocalZoom = 1f;
    private float _currentZoomDistance;
    private float _smoothedZoom;
    private float _sourceZoom;

    public GFB_BearBossHelper.Point destination
    {
        get => _destination;

        set
        {
            if (value != _destination)
            {
                var source = _destination;
                _destination = value;

                var machineDistance = Mathf.Abs(_machine.realDistance);

                // The machine distance at the moment of the change, less each threshold, is the
                // span over which the values blend from source to destination.
                _currentInfluenceDistance = machineDistance - _influencePointThreshold;
                _currentZoomDistance = machineDistance - _zoomPointThreshold;

                _currentFollowData = GetCameraFollowData(_destination);

                // Coming from None, the blend starts at the destination influence, so the first
                // assignment causes no transition.
                _sourceInfluence = GFB_BearBossHelper.Point.None == source ? _currentFollowData.influence : _followerTarget.influence.x;
                _smoothedInfluence = _sourceInfluence;

                _sourceZoom = _currentLocalZoom;
                _smoothedZoom = _sourceZoom;
            }
        }
    }

    private CameraFollowData GetCameraFollowData(GFB_BearBossHelper.Point destination)
    {
        switch(destination)
        {
            case GFB_BearBossHelper.Point.Close: return _closeData;
            case GFB_BearBossHelper.Point.Distant: return _distantData;
            case GFB_BearBossHelper.Point.Offscreen: return _offscreenData;
        }

        // None gets zero influence and zero zoom.
        return new CameraFollowData();
    }

    private void Awake()
    {
        enabled = false;
    }

    private void LateUpdate()
    {
        var distance = Mathf.Abs(_machine.realDistance);

        UpdateFollowerInfluece(distance);
        UpdateZoom(distance);
    }

    [System.Serializable]
    public struct CameraFollowData
    {
        public float influence;
        public float zoom;

        public static readonly CameraFollowData Default = new CameraFollowData()
        {
            influence = 1f,
            zoom = 1f
        };
    }

    /// <summary>
    /// Perform post-creation but pre-active state initialization.
    /// </summary>
    public void Init()
    {
        _camera = DALRITRO.Utilities.UnitySemiSingleton<BaseRaceManager>.I.camera;

        _cameraFollower = _camera.follower;
        _followerTarget = _cameraFollower.AddTarget(_cameraFollowPoint);

        enabled = false;
    }

    private void UpdateFollowerInfluece(float distance)
    {
        var sampleDistance = distance - _influencePointThreshold;
        var destinationInfluence = _currentFollowData.influence;

        // Inside the threshold the destination value is used outright, and beyond it the value is
        // interpolated by distance.
        var targetInfluence = (distance <= _influencePointThreshold)
            ? destinationInfluence
            : MathExt.LerpClamp(sampleDistance, 0f, _currentInfluenceDistance, destinationInfluence, _sourceInfluence);

        // With smoothing 0.5, a previous value of 1 and a target of 0.2, the new value is 0.6; a
        // higher smoothing keeps more of the previous value.
        _smoothedInfluence = Mathf.Lerp(targetInfluence, _smoothedInfluence, _influenceSmoothing);

        _followerTarget.influence = new Vector2(_smoothedInfluence, 0f);
    }

    private void UpdateZoom(float distance)
    {
        var sampleDistance = distance - _zoomPointThreshold;
        var destinationZoom = _currentFollowData.zoom;

        var targetZoom = distance <= _zoomPointThreshold
            ? destinationZoom
            : MathExt.LerpClamp(sampleDistance, 0f, _currentZoomDistance, destinationZoom, _sourceZoom);

        _smoothedZoom = Mathf.Lerp(targetZoom, _smoothedZoom, _zoomSmoothing);
        // Zoom is applied as a ratio so that zoom set by other code is kept. For example, a camera
        // zoom of 2 with a local factor of 1 that smooths to 1.2 gives 2.4; the next step to 1.1
        // gives 2.4 × 1.1 / 1.2 = 2.2.
        _camera.zoom *= _smoothedZoom / _currentLocalZoom;
        _currentLocalZoom = _smoothedZoom;
    }
}
