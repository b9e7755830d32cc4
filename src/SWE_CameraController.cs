/*
 * Sets the camera zoom to _initialZoom on Awake and, when asked, tweens it to _finallZoom over the
 * given duration; SWE_Manager passes the outro clip length, so the zoom-out spans the outro.
 */
using DG.Tweening;
using UnityEngine;

public partial class SWE_CameraController : MonoBehaviour
{
    [SerializeField]
    private WunderCamera _camera;

    [SerializeField]
    private float _initialZoom = 1.5f;

    [SerializeField]
    private float _defaultZoom = 1f;
    
    [SerializeField]
    private float _finallZoom = .9f;

    [SerializeField]
    private float _musicShowTweenDuration = 3.5f;
    
    [SerializeField]
    private Vector2 _musicShowTweenPosition = Vector2.zero;

    private void Awake()
    {
        SetInitialZoom();
    }

    private void SetInitialZoom()
    {
        _camera.zoom = _initialZoom;
    }
    
    public void FinalZoomOut(float duration)
    {
        WunderCameraHelper.DoZoom(_camera, _finallZoom, duration);
    }
}
