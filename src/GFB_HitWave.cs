/*
 * Spawns a row of wave pieces once and replays them as a staggered hit wave each time this
 * component is re-enabled, shaking the camera first. Init must run before anything else. It caches
 * the camera shaker, switches the component off, prepares the damager and creates the pieces with
 * graduated scale, offset and angle. Each later OnEnable places piece i at _gap * i to the right
 * of this object and samples that position. It then starts the piece's animation after _delay * i.
 * All pieces share one damager.
 */
using System;
using UnityEngine;
using WunderCameraExtra;
using DALRITRO.Utilities;

using Random = UnityEngine.Random;

public class GFB_HitWave : MonoBehaviour
{
    /// <summary>
    /// 40/960 is about 0.0417 seconds per frame, or 24 frames per second.
    /// </summary>
    private const float kDefaultFramerate = 40f / 960;

    [SerializeField]
    private int _count = 10;

    [SerializeField]
    private float _delay = kDefaultFramerate;

    [SerializeField]
    private float _framerate = kDefaultFramerate;

    [SerializeField]
    private float _gap = 0.1f;

    [SerializeField]
    private float _startOffset = -0.1f;

    [SerializeField]
    private float _endOffset = -0.2f;

    [SerializeField]
    private float _endScale = 2f;

    [SerializeField]
    private float _endAngle = 18f;

    [SerializeField]
    private GFB_HitWaveDamager _damager;

    [SerializeField]
    private WunderCameraShakerPreset _shakerPreset;

    [SerializeField]
    private GFB_HitWavePiece _prefab;

    [SerializeField]
    private Transform _root;

    private GFB_HitWavePiece[] _pieces;

    private Transform _transform;
    private WunderCameraShaker _cameraShaker;

    private bool _isInited;

    public GFB_HitWaveDamager damager
    {
        get { return _damager; }
    }

    public float duration
    {
        // This needs Init to have created _pieces. With 10 pieces and the default delay the result
        // is (10 + 1) * 0.0417, about 0.458 s.
        get { return (_delay * (_pieces.Length + 1)); }
    }

    private void OnEnable()
    {
        // Before Init there are no pieces, so enabling has no effect.
        if (_isInited) Run();
    }

    public void Init()
    {
        if (_isInited) return;

        var camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
        _cameraShaker = camera.shaker;

        _transform = transform;

        // OnEnable is the only caller of Run, so a wave plays only when the component is enabled
        // again after Init.
        enabled = false;

        _damager.Init();

        SpawnPieces();

        _isInited = true;
    }

    private void SpawnPieces()
    {
        _pieces = new GFB_HitWavePiece[_count];

        if (_count > 0)
        {
            // Example with defaults: scaleDelta = 1 / 10 = 0.1, so scales run 1.0 to 1.9. Angles
            // run 18 down to 1.8, and offsets run -0.1 to -0.19. The last piece stops one step
            // short of the end values. An _endScale below 1 keeps every scale at 1.
            var scaleDelta = Mathf.Max(0f, _endScale - 1f) / _count;
            var angleDelta = _endAngle / _count;
            var offsetDelta = (_endOffset - _startOffset) / _count;

            for (var i = 0; i < _count; i++)
            {
                var piece = Instantiate(_prefab, _root);
                piece.Init(_damager, 1 + scaleDelta * i, _startOffset + offsetDelta * i, _endAngle - angleDelta * i);
                _pieces[i] = piece;
            }
        }
    }

    private void Run()
    {
        _cameraShaker.Shake(_shakerPreset, false);

        // The shared damager is reset to Awaiting before any piece's coroutine can switch it to
        // Active.
        _damager.state = GFB_HitWaveDamager.State.Awaiting;

        var p1 = (Vector2)_transform.position;

        for (int i = 0, c = _pieces.Length; i < c; i++)
        {
            var p = p1;
            p.x += _gap * i;
            // p is passed by ref, so the sampled result replaces the raw offset position.
            SurfaceHelper.Sample(ref p, true);

            var delay = _delay * i;

            var piece = _pieces[i];

            piece.Place(p);
            piece.Play(_framerate, delay);
        }
    }
}
