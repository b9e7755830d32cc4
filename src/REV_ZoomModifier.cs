/*
 * Camera modifier that, between OnEnter and OnExit, sets the camera zoom each frame from where the
 * target's x lies between the left and right edges of this object's box collider. UpdateState can
 * switch it off for later entries.
 */
using DALRITRO.Utilities;
using UnityEngine;
using System.Collections;
using SC.Math;

public class REV_ZoomModifier : WunderCameraExtra.BaseWunderCameraModifier
{
    [SerializeField]
    private float _targetZoomLeft;
    [SerializeField]
    private float _targetZoomRight;

    private Transform _target;
    private BoxCollider2D _collider;

    private Coroutine _zoomCoroutine;

    private bool _isActive = true;

    /// <summary>
    /// Must run before OnEnter, because the zoom coroutine reads _target and the BoxCollider2D
    /// found on this object.
    /// </summary>
    public void Init(Transform target)
    {
        _target = target;
        _collider = GetComponent<BoxCollider2D>();
    }

    public override void OnEnter(WunderCamera camera)
    {
        // While the modifier is inactive, OnEnter does nothing. If it is turned off while a zoom is
        // running, that coroutine keeps going until OnExit stops it.
        if (!_isActive)
        {
            return;
        }
        _zoomCoroutine = StartCoroutine(ZoomCoroutine(camera));
    }

    public override void OnExit(WunderCamera camera)
    {
        if (!_isActive && _zoomCoroutine == null)
        {
            return;
        }
        CoroutineUtility.StopCoroutineSafe(this, ref _zoomCoroutine);
    }

    private IEnumerator ZoomCoroutine(WunderCamera wunderCamera)
    {
        // The edges are computed once per entry. Example: size.x 4, offset.x 1 and position x 10
        // give leftX 9 and rightX 13.
        float sizeDiv2 = _collider.size.x / 2;
        float centerOffset = _collider.offset.x;
        float localX = transform.position.x;
        float leftX = centerOffset - sizeDiv2 + localX;
        float rightX = centerOffset + sizeDiv2 + localX;
        while (true)
        {
            wunderCamera.zoom = MathExt.LerpClamp(_target.position.x, leftX, rightX, _targetZoomLeft, _targetZoomRight);
            yield return null;
        }
    }

    public void UpdateState(bool isActive)
    {
        _isActive = isActive;
    }
}
