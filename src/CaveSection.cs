/*
 * Pooled cave section that reports once when it comes into view. Init stores the callback; OnSpawn
 * places the section and starts a per-frame check that relies on the camera anchors captured in
 * OnInstantiate. OnPush stops the check and hides every sprite renderer, and OnPop shows them
 * again.
 */
using System;
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

public class CaveSection : PoolRecyclable<CaveSection>
{
    [SerializeField]
    private Transform _enterMarker = null;
    [SerializeField]
    private Transform _exitMarker = null;
    [SerializeField]
    private SpriteRenderer[] _spriteRenderers = null;

    private WunderCameraAnchors _anchors = null;
    private Transform _transform = null;
    private System.Action<Vector3> _onBecameVisible = null;
    private Coroutine _visibilityCoroutine = null;

    public void Init(System.Action<Vector3> onBecameVisible)
    {
        _onBecameVisible = onBecameVisible;
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        CaptureComponents();
    }

    public void OnSpawn(Vector3 position)
    {
        _transform.position = position;
        _visibilityCoroutine = StartCoroutine(CheckVisibility());
    }

    public override void OnPush()
    {
        CoroutineUtility.StopCoroutineSafe(this, ref _visibilityCoroutine);

        for (int i = 0; i < _spriteRenderers.Length; i++)
        {
            _spriteRenderers[i].enabled = false;
        }
    }

    public override void OnPop()
    {
        base.OnPop();

        for (int i = 0; i < _spriteRenderers.Length; i++)
        {
            _spriteRenderers[i].enabled = true;
        }
    }

    private void CaptureComponents()
    {
        _transform = transform;
        _anchors = UnitySemiSingleton<BaseRaceManager>.I.camera.anchors;
    }

    /// <summary>
    /// Polls the enter marker's viewport x each frame. Below 1 means the marker has crossed the
    /// camera's right edge, so the callback receives the exit marker position once and the loop
    /// ends.
    /// </summary>
    protected IEnumerator CheckVisibility()
    {
        bool isInCamera = false;

        while (false == isInCamera)
        {
            float exitMarkerXPos = _anchors.GetViewportPoint(_enterMarker.position).x;

            if (exitMarkerXPos < 1f)
            {
                isInCamera = true;
                _onBecameVisible.InvokeSafe(_exitMarker.position);
            }

            yield return null;
        }
    }
}
