/*
 * Builds a smoothed line behind a followed transform from a particle system; it runs in edit mode
 * too. Each LateUpdate moves the emitter to _followRoot and sorts every live particle into
 * _pointCount + 1 slots by the share of lifetime it has left, splitting it between two
 * neighbouring slots. It averages each slot and eases the matching spline point toward that
 * average. Point 0 is pinned to the emitter, and the texture scales are stretched to the spline
 * length. Until Init or InitPoints creates the points, LateUpdate does nothing.
 */
using UnityEngine;



[ExecuteInEditMode]
public class KCB_Odor : MonoBehaviour {



    private static readonly int kExtraTextureId = Shader.PropertyToID("_ExtraTex");



    #region Nested Classes



    /// <summary>
    /// Running weighted sum for one slot. position / weight gives the average, and Default resets
    /// the slot after each frame.
    /// </summary>
    private struct Position {

        public Vector3 position;
        public float weight;

        public static readonly Position Default = new Position { position = Vector3.zero, weight = 0f };

    }



    #endregion



    #region Fields



    [SerializeField]                                    private ParticleSystem  _particleSystem;
    [SerializeField]                                    private SplineLineRenderer _spline;

    /// <summary>
    /// At 0 each point jumps to its particle average; at 1 it keeps its previous position.
    /// </summary>
    [NormalizedRange, SerializeField]                   private float           _particleSmoothness;

    [SerializeField]                                    private int             _pointCount = 10;
    [SerializeField]                                    private bool            _drawIndices = true;

    [SerializeField]                                    private Transform       _pointsRoot;
    [SerializeField]                                    private Material        _material;
    [SerializeField]                                    private float           _texture0ScaleX = 0.5f;
    [SerializeField]                                    private float           _texture1ScaleX = 0.25f;

    [SerializeField]                                    private Transform       _followRoot;

    private Transform       _particlesTransform;

    private Transform[]     _points;
    private Position[]      _positions;

    private ParticleSystem.Particle[] _particles;

    #endregion



    #region Unity lifecycle



    private void Awake() {
        _particleSystem     = GetComponent<ParticleSystem>();
        // The buffer is sized to the system's maximum particle count, so GetParticles can copy
        // every live particle.
        _particles          = new ParticleSystem.Particle[_particleSystem.main.maxParticles];
        _particlesTransform = _particleSystem.transform;
    }



    private void LateUpdate() {
        if (_points == null) {
            return;
        }

        if (_followRoot) {
            _particlesTransform.position = _followRoot.position;
        }

        var aliveParticles = _particleSystem.GetParticles(_particles);

        for (int i = 0; i < aliveParticles; i++) {
            var particle = _particles[i];
            var pos = particle.position;

            // Worked example with _pointCount at 10: a particle with 35% of its life left gives
            // 3.5, so slot 7 and slot 6 each get rate 0.5. A brand-new particle gives 10 and lands
            // fully in slot 0. Newer particles therefore sit near point 0 and older ones near
            // point 10.
            var aliveIndexF = particle.remainingLifetime / particle.startLifetime * _pointCount;

            var aliveIndex = Mathf.FloorToInt(aliveIndexF);
            var index = _pointCount - aliveIndex;
            var rate = 1 - Mathf.Abs(aliveIndexF - aliveIndex);
            var position = _positions[index];
            position.position += pos * rate;
            position.weight += rate;
            _positions[index] = position;

            var aliveIndexNext = aliveIndex + 1;
            // The second share is dropped when it would land on slot 0 or outside the array.
            if (!(aliveIndexNext < _pointCount)) continue;
            index = _pointCount - aliveIndexNext;
            rate = 1 - Mathf.Abs(aliveIndexF - aliveIndexNext);
            position = _positions[index];
            position.position += pos * rate;
            position.weight += rate;
            _positions[index] = position;
        }

        // From here the count is the number of points (_pointCount + 1), not live particles.
        aliveParticles = _points.Length;

        for (int i = 0; i < aliveParticles; i++) {
            var pos = _positions[i];
            var t = _points[i];

            // Slots that got no particle this frame keep their previous point position.
            if (pos.weight > 0f) {
                var v2 = (pos.position / pos.weight);
                t.position = Vector2.Lerp(v2, t.position, _particleSmoothness);
            }

            _positions[i] = Position.Default;
        }

        // Pinned after smoothing so the line starts exactly at the emitter.
        _points[0].position = _particlesTransform.position;

        UpdateMaterial();
    }



    #endregion



    #region API



    /// <summary>
    /// Follows the transform of vehicle.chuDriver and rebuilds the points.
    /// </summary>
    public void Init(BaseVehicleController vehicle) {
        _followRoot = vehicle.chuDriver.transform;
        InitPoints();
    }


    #endregion



    #region Private Methods



    private void UpdateMaterial() {
        if (_material) {
            var scale = _material.mainTextureScale;
            // Tiling grows with the spline length. For example, a length of 8 gives 0.5 × 8 = 4
            // repeats of the main texture and 0.25 × 8 = 2 repeats of _ExtraTex, so the texture
            // doesn't stretch as the line lengthens.
            scale.x = _texture0ScaleX * _spline.totalLength;
            _material.mainTextureScale = scale;

            scale = _material.GetTextureScale(kExtraTextureId);
            scale.x = _texture1ScaleX * _spline.totalLength;
            _material.SetTextureScale(kExtraTextureId, scale);
        }
    }



    /// <summary>
    /// Rebuilds _pointCount + 1 point objects under _pointsRoot, one per slot, and hands them to
    /// the spline. The BitStrap button also exposes it in the inspector.
    /// </summary>
    [BitStrap.Button]
    private void InitPoints() {

        ClearPoints();

        var count = _pointCount + 1;
        _points = new Transform[count];
        _positions = new Position[count];

        for (int i = 0; i < count; i++) {
            var point = new GameObject("Point #" + i).transform;
            point.parent = _pointsRoot;
            _points[i] = point;
        }

        if (_spline) {
            _spline.SetPoints(_points);
        }
    }



    [BitStrap.Button]
    private void ClearPoints() {
        // Walks backwards so destroying a child doesn't shift the indices still to visit.
        // DestroyImmediate works outside play mode as well. Nulling _points pauses LateUpdate
        // until InitPoints runs again.
        for (int i = _pointsRoot.childCount - 1; i >= 0; --i) {
            DestroyImmediate(_pointsRoot.GetChild(i).gameObject);
        }

        _points = null;
    }



    #endregion
}
