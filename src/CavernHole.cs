/*
 * Builds a random blob-shaped 2D polygon as a triangle fan. GenerateMesh places _detalization rim
 * points around the origin, blends them from a circle toward a square, and adds radial and
 * tangential noise. It then adds the points' average as a centre vertex. InitRandom seeds the
 * global UnityEngine.Random, and RestoreRandom replays that state before each build, so a rebuild
 * without reseeding repeats the same shape, while Randomize (reseed, then rebuild) gives a new
 * one. On instantiation the hole caches itself, registers for hiding and randomizes; Spawn then
 * only moves and rescales it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Stopwatch = System.Diagnostics.Stopwatch;

using BitStrap;

using DALRITRO;
using DALRITRO.Utilities;

[
  ExecuteInEditMode,

  RequireComponent(
    typeof(MeshFilter),
    typeof(MeshRenderer)
  )
]
public class CavernHole : MeshRendererExposer, IPoolable<CavernHole>, IHideableItem {

  #region PrivateConstants
    const int kEstimateCount = 64;
    const float kTwoPi = Mathf.PI * 2f;
    const float kQuarterPi = Mathf.PI * 0.25f;
    /// <summary>
    /// Smooth-side vertices use these instead of _rimNoiseFactor.x and _rimNoisePower: with no x
    /// weight and a high power, the radial noise fades toward the horizontal directions.
    /// </summary>
    const float kSmoothSideXNoiseFactor = 0f;
    const float kSmoothSideNoisePower = 5f;
  #endregion ~ Constants


  #region ComponentFields
    GameObject _gameObject;
    Transform _transform;
    Mesh _mesh;
    MeshFilter _meshFilter;

    Vector2 _origScale;
  #endregion ~ Fields


  #region GenerationFields
    [SerializeField]
    int _detalization = 16;

    [SerializeField]
    [MinMaxRange(0f, 1f)]
    FloatRange _squareness = new FloatRange(0f, 0f);

    [SerializeField]
    [MinMaxRange(-1f, 1f)]
    FloatRange _rimANoise = new FloatRange(0f, 0f);

    [SerializeField]
    [MinMaxRange(0f, 1f)]
    FloatRange _rimBNoise = new FloatRange(0f, 0f);

    [SerializeField]
    Vector2 _rimNoiseFactor = Vector2.one;

    [SerializeField]
    float _rimNoisePower = 1f;

    /// <summary>
    /// The two mods set how many consecutive rim vertices share one noise roll; both must be at
    /// least 1, since zero makes the % in GenerateMesh throw.
    /// </summary>
    [SerializeField]
    int _rimVertexAMod = 2;

    [SerializeField]
    int _rimVertexBMod = 1;

    [SerializeField]
    float _rimSmoothSideProbability = 0.3f;

    Vector3[] _vertices;
    int[] _triangles;

    UnityEngine.Random.State _randomState;
  #endregion ~ Generation


  #region Variables
    bool _isAwaken = false;
  #endregion ~ Variables


  #region Properties
    public IPool<CavernHole> pool { get; set; }
    public bool isInPool { get; set; }
  #endregion ~ Properties


  #region UnityCallbacks
    void Awake() {
      _isAwaken = true;
      CaptureComponents();
      InitSortingOrder();
      InitRandom();
      GenerateMesh();
    }
  #endregion ~ UnityCallbacks

  #region Methods
    /// <summary>
    /// Deactivates the hole once the left edge of its rendered bounds lies right of fromMoment,
    /// that is, once the whole hole is past that x.
    /// </summary>
    public void Hide(float fromMoment) {
      var minX = _renderer.bounds.min.x;
      if (minX > fromMoment) {
        _gameObject.SetActive(false);
      }
    }

    public void OnInstantiate() {
      _gameObject = gameObject;
      _transform = transform;
      _origScale = _transform.localScale;

      HideableHelper<CavernHole>.Register(this);

      Randomize();
    }

    public void OnPush() {
      _gameObject.SetActive(false);
    }

    public void OnPop() {
      _gameObject.SetActive(true);
    }

    public void PushToPool() {
      if (pool != null) {
        pool.Push(this);
      }
    }

    /// <summary>
    /// Stretches x by sizeRatio and y by its inverse, scales both by size, and lifts the centre by
    /// three quarters of the final height. Example: original scale (1, 1), size 2 and ratio 2 give
    /// (4, 1) and a 0.75 lift. The mesh is not rebuilt, so its angle correction keeps the scale it
    /// was generated with.
    /// </summary>
    public void Spawn(Vector2 position, float size = 1f, float sizeRatio = 1f) {
      var ratio  = sizeRatio;
      var invRatio = 1f / ratio;
      var relativeScale = new Vector2( ratio, invRatio );

      var scale = _origScale;
      scale.Scale( relativeScale );
      scale *= size;

      position.y += scale.y * 0.75f;

      _transform.position = position;
      _transform.localScale = scale;
    }

    [Button]
    public void Randomize() {
      InitRandom();
      CaptureComponents();
      GenerateMesh();
    }

    [Button]
    void BenchmarkDebug() {
      var watch = Stopwatch.StartNew();
      for (int i = 0; i < 10000; i++) {
        AutoRandomizeDebug();
      }
      watch.Stop();
    }

    [Button]
    void AutoRandomizeDebug() {
      Randomize();
    }

    /// <summary>
    /// Reuses the existing mesh unless it or the filter's mesh is missing.
    /// </summary>
    void CreateMesh() {
      if (_mesh == null || _meshFilter.mesh == null) {
        _mesh = new Mesh();
      }

      _meshFilter.mesh = _mesh;
    }

    [Button]
    void GenerateMesh() {
      CreateMesh();
      RestoreRandom();

      int vertCount = _detalization + 1;
      int indsCount = vertCount * 3;

      var triangles = _triangles;
      if (triangles.IsNullOrEmpty() || triangles.Length != indsCount) {
        triangles = _triangles = new int[indsCount];
      }

      var vertices = _vertices;
      if (vertices.IsNullOrEmpty() || vertices.Length != vertCount) {
        vertices = _vertices = new Vector3[vertCount];
      }

      Vector2 scale = transform.localScale;
      float deltaAngle = kTwoPi / _detalization;

      float rndValueA = 0f;
      float rndValueB = 0f;

      float squareness = _squareness.Random();

      Vector2 verticesSum = Vector2.zero;
      for (int i = 0; i < _detalization; i++) {
        int index = i;

        float angle = deltaAngle * i;
        float tanAngle = Mathf.Tan(angle);
        // Pre-distorts the angle against the transform's current scale: the result is
        // atan((sx/sy)·tan θ), so after scaling the rim point appears at θ again. Example: scale
        // (2, 1) at θ = 45° adds atan(1/3) ≈ 18.4°, and direction (0.447, 0.894) becomes (0.894,
        // 0.894).
        float deformedAngle = angle + Mathf.Atan((scale.x - scale.y) * tanAngle / (scale.y + scale.x * tanAngle * tanAngle));
        angle = deformedAngle;

        float mixAngle = Mathf.PingPong(angle, kQuarterPi);
        // PingPong folds the angle to its distance from the nearest axis (0 to 45°). Dividing by
        // the lerp toward its cosine pushes points out to a square of half-size 1: at squareness
        // 1, 45° gives radius 1.414.
        float radius = 1f / Mathf.Lerp(1f, Mathf.Cos(mixAngle), squareness);

        if (i % _rimVertexAMod == 0) {
          rndValueA = RandomUtility.fromZeroToOne;
        }

        if (i % _rimVertexBMod == 0) {
          rndValueB = RandomUtility.minusOneOrOne;
        }

        Vector2 local = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
        Vector2 tangent = new Vector3(-local.y, local.x);

        var noiseFactor = _rimNoiseFactor;

        var noisePower = _rimNoisePower;
        if (_rimSmoothSideProbability.GetLucky()) {
          noiseFactor.x = kSmoothSideXNoiseFactor;
          noisePower = kSmoothSideNoisePower;
        }

        // The radial noise weight is |(fx·cos, fy·sin)|^power; on a smooth side with fy = 1 at 30°
        // it is 0.5^5 ≈ 0.031, so the rim stays nearly round there.
        float prFactor = Vector2.Scale(noiseFactor, local).magnitude;
        prFactor = Mathf.Pow(prFactor, noisePower);

        Vector2 point = (radius + _rimANoise.Lerp(rndValueA) * prFactor) * local;
        point += radius * rndValueB * _rimBNoise.Random() * tangent;

        vertices[index] = point;
        verticesSum += point;
      }

      // The centroid of the rim points becomes the fan's shared centre vertex.
      verticesSum /= _detalization;

      vertices[_detalization] = verticesSum;

      for (int i = 0; i < _detalization; i++) {
        int indexOfNextPoint = (i + 1) % _detalization;
        int indexOfTriangle = i * 3;

        // Joins rim point i, the centre and the next point, wrapping the last back to 0; with a
        // counter-clockwise rim this winds clockwise in XY.
        triangles[indexOfTriangle    ] = i;
        triangles[indexOfTriangle + 1] = _detalization;
        triangles[indexOfTriangle + 2] = indexOfNextPoint;
      }

      _mesh.Clear();
      _mesh.vertices = vertices;
      _mesh.triangles = triangles;

      _mesh.RecalculateBounds();
    }

    void InitRandom() {
      UnityEngine.Random.InitState(System.DateTime.Now.GetHashCode() + gameObject.GetInstanceID());
      _randomState = UnityEngine.Random.state;
    }

    void RestoreRandom() {
      // A default state means InitRandom never ran, so the global generator is left alone.
      if (!EqualityComparer<UnityEngine.Random.State>.Default.Equals(_randomState, default(UnityEngine.Random.State))) {
        UnityEngine.Random.state = _randomState;
      }
    }

    void CaptureComponents() {
      _renderer = GetComponent<MeshRenderer>();

      _meshFilter = GetComponent<MeshFilter>(); 
    }

    static Color Transparent(Color color) {
      color.a = 0f;
      return color;
    }
  #endregion ~ Methods
}
