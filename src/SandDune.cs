/*
 * Builds a 2D sand dune mesh from four columns of _crestVertCount vertices, with rows running from
 * bottom to top. The columns are the left slope outline, the two edges of a thin crest strip and
 * the right slope outline, joined into three triangle strips. GenerateMesh allocates the vertices,
 * indices, UVs and colours. Randomize then rewrites only the vertex positions, using two quadratic
 * slope curves and a noisy crest line, rebinds them, and can rebuild a trigger edge collider along
 * the outline. Colours come from shared colour data and refresh whenever it raises onChange.
 */
using System.Collections.Generic;

using UnityEngine;
using Stopwatch = System.Diagnostics.Stopwatch;

using DG.Tweening;

using DALRITRO;
using DALRITRO.Utilities;

using BitStrap;

[ RequireComponent(typeof(MeshFilter)), RequireComponent(typeof(MeshRenderer)) ]
public class SandDune : MeshRendererExposer, IPoolable<SandDune> {
  #region Constants
  const float kCrestGap = 0.002f;
  const float kSlopeSmooth = 0.004f;

  /// <summary>
  /// Name the four vertex columns in their storage order within _vertices.
  /// </summary>
  const int kLeftSlopeIndex = 0;
  const int kLeftCrestIndex = 1;
  const int kRightCrestIndex = 2;
  const int kRightSlopeIndex = 3;
  const int kLastIndex = 3;
  #endregion ~ Constants

  #region Structs
    /// <summary>
    /// Coefficients of the crest line in RandomizeCrest: a scales the y³ cosine argument, b and e
    /// are phases, c and f are the cosine and sine amplitudes, and s is a random sign.
    /// </summary>
    struct CrestParams {
      public float a;
      public float b;
      public float c;
      public float d;

      public float e;
      public float f;

      public float s;

      public static CrestParams Randomize(FloatRange crestCurvesRange, float middleWidth) {
        var a = crestCurvesRange.Random();
        a *= Mathf.PI;
        // The frequency grows with the square root of the mean slope width: a range sample of 4
        // with widths 1 and 3 (mean 2) gives a ≈ 4·π·1.414 ≈ 17.8.
        a *= Mathf.Sqrt(middleWidth);

        return new CrestParams() {
          a = a,
          b = UnityEngine.Random.Range(0f, Mathf.PI * 2f),
          c = UnityEngine.Random.Range( 0.27f,              +0.39f),
          d = UnityEngine.Random.Range(-0.425f,             +0.425f),
          e = UnityEngine.Random.Range( 0f,               Mathf.PI * 2f),
          f = UnityEngine.Random.Range(-0.25f,              +0.25f),
          s = RandomUtility.minusOneOrOne
        };
      }
    }
  #endregion ~ Structs

  #region Fields
    [SerializeField]
    bool _randomizeOnStart = true;

    [SerializeField]
    bool _generateCollider = false;

    [SerializeField]
    [NormalizedRange]
    float _colliderPrecision = 0.5f;

    [SerializeField]
    int _crestVertCount = 100;

    [SerializeField]
    float _leftSlopeCurvature = 0f;

    [SerializeField]
    float _rightSlopeCurvature = 0f;

    [SerializeField]
    float _leftSlopeWidth = 1.0f;

    [SerializeField]
    float _rightSlopeWidth = 1.0f;

    [SerializeField]
    FloatRange _crestCurvesCountRange = new FloatRange(3.5f, 5.5f);

    [SerializeField]
    [NormalizedRange]
    float _tintFactor = 0f;

    [SerializeField]
    [NormalizedRange]
    float _texFactor = 1f;

    [SerializeField]
    SandDunesColorData _colorData;

    [SerializeField]
    SandDunePreset _preset;
  #endregion ~ Fields


  #region Variables
      GameObject _gameObject;
      Transform _transform;
      Mesh _mesh;
      MeshFilter _meshFilter;

      Vector3[] _vertices;
      List<Vector3> _packed;

      CrestParams _crestParams;

      EdgeCollider2D _collider;
      Rigidbody2D _body;
  #endregion ~ Variables

  #region Properties
    public IPool<SandDune> pool { get; set; }
    public bool isInPool { get; set; }

    public float width { get { return _leftSlopeWidth + _rightSlopeWidth; }}

    int totalVertexCount { get { return _crestVertCount * 4; }}
  #endregion ~ Properties

  #region UnityCallbacks
      void Awake() {
        SubscribeColorData();

        CaptureComponents();
        InitSortingOrder();

        // Must precede any Randomize, which writes into _vertices and rebinds into the _mesh
        // created here.
        GenerateMesh();

        if (_randomizeOnStart) {
          Randomize();
        }
      }

      void OnDestroy() {
        UnsubscribeColorData();
      }
  #endregion ~ UnityCallbacks
  
  #region Methods
      public void OnInstantiate() {
        _gameObject = gameObject;
        _transform = transform;

        Generate();
      }

      public void OnPop() {
        _gameObject.SetActive(true);
      }

      public void OnPush() {
        _gameObject.SetActive(false);
      }

      public void PushToPool() {
        if (pool != null) {
          pool.Push(this);
        }
      }

      public void Spawn(Vector2 point, float depth) {
        // The mesh is 1 unit tall, so the local y scale from _preset.height sets the dune's
        // height; depth becomes the local z.
        point.y += _preset.offset;

        _transform.ReplaceXY(point);
        _transform.ReplaceLocalZ(depth);
        _transform.RescaleLocalY(_preset.height);
      }

      void Randomize() {
        RandomizeInternal();
        RebindVertices();
      }

      [Button(ExecutionMode.Editor)]
      void GenerateRandom() {
        // Negative inspector widths are made positive so the columns stay in left-to-right order.
        _leftSlopeWidth = Mathf.Abs(_leftSlopeWidth);
        _rightSlopeWidth = Mathf.Abs(_rightSlopeWidth);

        CaptureComponents();
        GenerateMesh();

        Randomize();
      }

      void Generate() {
        // The right curvature comes from the opposite half of [-1, 1], so one slope bulges while
        // the other sags, and each width is chosen by its curvature's sign. Only vertices are
        // regenerated, so the UVs keep the widths from the last GenerateMesh.
        _leftSlopeCurvature = UnityEngine.Random.Range(-1f, 1f);
        AutoRightSlopeCurvature();

        _leftSlopeWidth = _leftSlopeCurvature < 0f ? _preset.negDuneSlopeWidth : _preset.posDuneSlopeWidth;
        _rightSlopeWidth = _rightSlopeCurvature < 0f ? _preset.negDuneSlopeWidth : _preset.posDuneSlopeWidth;

        Randomize();
      }

      void AutoRightSlopeCurvature() {
        _rightSlopeCurvature = (_leftSlopeCurvature > 0f) ? UnityEngine.Random.Range(-1f, 0f) : UnityEngine.Random.Range(0f, 1f);
      }
      
      void CreateMeshSafe() {
        _mesh = new Mesh();
        _meshFilter.mesh = _mesh;
      }

      void GenerateMesh() {
        CreateMeshSafe();

        // 3 is count of flags left side, center, right side
        int verticesCount = totalVertexCount;
        // Three strips of _crestVertCount - 1 quads, two triangles each: 100 rows give 1782
        // indices.
        int indsCount = (_crestVertCount - 1) * 2 * 3/*vertices for one triangle*/ * 3;

        var indices = new int[indsCount];

        var packedUVs = new List<Vector3>(new Vector3[verticesCount]);
        var vertices = new Vector3[verticesCount];

        // Rows are evenly spaced from y = 0 to 1; fewer than two rows make the step infinite.
        float deltaY = 1 / (float)(_crestVertCount - 1);
        for (int index = 0; index < _crestVertCount; index++) {
          float y = deltaY * index;

          // Crest half-gap is 0.002, shrinking to 0 over the last 0.002 of height so both crest
          // edges meet at y = 1.
          float excess = Mathf.Clamp(1f - y, 0f, kCrestGap);

          const int indexLStart = 0;
          int indexCStart = _crestVertCount;
          int indexRStart = _crestVertCount * 2;
          int indexDStart = _crestVertCount * 3;

          int indexL = indexLStart + index;
          int indexC = indexCStart + index;
          int indexR = indexRStart + index;
          int indexD = indexDStart + index;
          // left side of left trinagle
          vertices[indexL] = new Vector3(y, y);

          // right side of left triangle
          vertices[indexC] = new Vector3(-excess + _leftSlopeWidth, y);

          // left side of right triangle 
          vertices[indexR] = new Vector3(excess + _leftSlopeWidth, y);

          // right side of right triangle
          vertices[indexD] = new Vector3(_rightSlopeWidth + _leftSlopeWidth - y, y);

          // U is x divided by the slope width of its side (left for the first two columns) and V
          // is the row height; UVs are written only here.
          packedUVs[indexL] = new Vector2(vertices[indexL].x / _leftSlopeWidth, y);
          packedUVs[indexC] = new Vector2(vertices[indexC].x / _leftSlopeWidth, y);
          packedUVs[indexR] = new Vector2(vertices[indexR].x / _rightSlopeWidth, y);
          packedUVs[indexD] = new Vector2(vertices[indexD].x / _rightSlopeWidth, y);
        }

        for (int index = 0; index < 3; index++)
        for (int i = 0; i < _crestVertCount - 1; i++) {
          int startTriangle = i + (_crestVertCount - 1) * index;

          // Quad i of strip k joins rows i and i+1 of columns k and k+1 as (k,i)(k,i+1)(k+1,i+1)
          // and (k,i)(k+1,i+1)(k+1,i).
          indices[startTriangle* 6    ] = _crestVertCount * index + i;
          indices[startTriangle* 6 + 1] = _crestVertCount * index + i + 1;
          indices[startTriangle* 6 + 2] = _crestVertCount * (index + 1) + i + 1;
          indices[startTriangle* 6 + 3] = _crestVertCount * index + i;
          indices[startTriangle* 6 + 4] = _crestVertCount * (index + 1) + i + 1;
          indices[startTriangle* 6 + 5] = _crestVertCount * (index + 1) + i;
        }

        _vertices = vertices;
        _packed = packedUVs;

        // Vertices go onto the mesh first, because Unity rejects triangle indices beyond the
        // current vertex count.
        RebindVertices();

        _mesh.triangles = indices;
        _mesh.SetUVs(0, packedUVs);

        UpdateColors();
      }

      [Button(ExecutionMode.Runtime)]
      void UpdateColors() {
        int verticesCount = totalVertexCount;

        var colors = new Color[verticesCount];
        float deltaY = 1 / (float)(_crestVertCount - 1);

        var darkTint = _colorData.darkTint;
        var dark = _colorData.dark;
        for (int i = 0; i < _crestVertCount; i++) {
          // Both left columns take the dark gradient per row, blended toward darkTint by
          // _tintFactor. The right columns take the light set, so the crest strip shades from dark
          // to light.
          var color = Color.Lerp(dark.Evaluate(i * deltaY), darkTint, _tintFactor);
          colors[i + 0] = color;
          colors[i + _crestVertCount] = color;
        }

        var lightTint = _colorData.lightTint;
        var light = _colorData.light;
        for (int i = 0; i < _crestVertCount; i++) {
          var color = Color.Lerp(light.Evaluate(i * deltaY), lightTint, _tintFactor);
          colors[i + _crestVertCount*2] = color;
          colors[i + _crestVertCount*3] = color;
        }
        
        for (int i = 0; i < verticesCount; i++) {
          var p = _packed[i];
          // The third UV component carries _texFactor to every vertex.
          p.z = _texFactor;
          _packed[i] = p;
        }

        _mesh.colors = colors;
        _mesh.SetUVs(0, _packed);
      }

      void RebindVertices() {
        _mesh.vertices = _vertices;
        _mesh.RecalculateBounds();
      }

      void RandomizeThreaded() {
        // Runs RandomizeInternal through ThreadCoroutine, with RebindVertices as both follow-up
        // callbacks.
        StartCoroutine(
          ThreadCoroutine.Coroutine(
            jobAction: RandomizeInternal,
            fromJobAction: RebindVertices,
            postFromJobAction: RebindVertices
          )
        );
      }

      void RandomizeCrestParams() {
        var middleWidth = (_leftSlopeWidth + _rightSlopeWidth) * 0.5f;
        _crestParams = CrestParams.Randomize(_crestCurvesCountRange, middleWidth);
      }

      bool RandomizeInternal() {
        RandomizeCrestParams();

        // The crest parameters depend on the current widths; the collider is rebuilt last, from
        // the same slope curves.
        RandomizeLeftSlope();
        RandomizeRightSlope();
        RandomizeCrest();

        GenerateCollider();

        return true;
      }

      void RandomizeCrest() {
        var vertices = _vertices;

        float deltaY = 1 / (float)(_crestVertCount - 1);
        for (int index = 0; index < _crestVertCount; index++) {
          float y = deltaY * index;

          // The noise magnitude is at most 0.39 + 0.25 = 0.64, so rangeX stays within [0.18, 0.82]
          // and the crest blends between the two slope curves; x = 0 puts it midway.
          float x =(Mathf.Cos(y * y * y * _crestParams.a + _crestParams.b) * _crestParams.c + Mathf.Sin(y + _crestParams.e) * _crestParams.f) * _crestParams.s;

          // Using sqrt(y) as the height crowds the crest rows toward the top, and z runs from -1
          // at the base to 0 at the peak.
          var sy = Mathf.Sqrt(y);
          var curveFactor = sy - 1f;

          float leftDx = GetLeftSlope(sy);
          float rightDx = GetRightSlope(sy);
          float rangeX = x * 0.5f + 0.5f;

          x = rangeX * leftDx + (1 - rangeX) * rightDx;

          float excess = Mathf.Clamp(1f - sy, 0f, kCrestGap);

          int indexC = index + _crestVertCount;
          int indexD = index + _crestVertCount * 2;

          vertices[indexC] = new Vector3(x - excess + _leftSlopeWidth, sy, curveFactor);
          vertices[indexD] = new Vector3(x + excess + _leftSlopeWidth, sy, curveFactor);
        }
      }

      void RandomizeLeftSlope() {
        var vertices = _vertices;
        float deltaY = 1 / (float)(_crestVertCount - 1);
        for (int index = 0; index < _crestVertCount; index++) {
          float y = deltaY * index;
          float dx = GetLeftSlope(y);

          const int indexL = 0;
          // The left outline runs from x = 0 at the base to x = leftWidth at the peak.
          vertices[indexL + index] = new Vector2(dx + _leftSlopeWidth, y);
        }
      }

      void RandomizeRightSlope() {
        var vertices = _vertices;
        float deltaY = 1 / (float)(_crestVertCount - 1);
        for (int index = 0; index < _crestVertCount; index++) {
          float y = deltaY * index;
          float dx = GetRightSlope(y);

          int indexD = _crestVertCount * 3;
          // The right outline runs from the full width at the base to leftWidth at the peak.
          vertices[index + indexD] = new Vector2(dx + _leftSlopeWidth, y);
        }
      }

      void GenerateCollider() {
        var edgeManager = SandDunesEdgeManager.I;

        // Without an edge manager instance, the collider is neither built nor removed.
        if (edgeManager == null) {
          return;
        }

        if (_collider == null) {
          _collider = GetComponent<EdgeCollider2D>();
        }

        if (_body == null) {
          _body = GetComponent<Rigidbody2D>();
        }

        if (_generateCollider) {
          if (_collider == null) {
            _collider = gameObject.AddComponent<EdgeCollider2D>();
          }

          if (_body == null) {
            _body = gameObject.AddComponent<Rigidbody2D>();
          }


          // Example: 100 rows at precision 0.5 give 50 points up the left slope and 49 down the
          // right one, sharing the peak, for an open 99-point outline without crest noise.
          var colliderPointsCount = Mathf.Max(2, Mathf.RoundToInt(_crestVertCount * _colliderPrecision));

          float deltaY = 1f / (colliderPointsCount - 1);
          var points = new List<Vector2>(colliderPointsCount);

          for (int index = 0; index < colliderPointsCount; index++) {
            float y = deltaY * index;
            float dx = GetLeftSlope(y);

            var point = new Vector2(dx + _leftSlopeWidth, y);

            points.Add(point);
          }

          for (int index = 1; index < colliderPointsCount; index++) {
            float y = (1f - (index * deltaY));
            float dx = GetRightSlope(y);

            var point = new Vector2(dx + _leftSlopeWidth, y);

            points.Add(point);
          }

          _collider.points = points.ToArray();
          _collider.isTrigger = true;
          _body.bodyType = RigidbodyType2D.Static;
          _body.simulated = false;

          edgeManager.Register(_body);

          return;
        }

        // With _generateCollider off, an existing collider and its body are unregistered and
        // destroyed.
        if (_collider != null) {
          edgeManager.Unregister(_body);
          _body.DestroyEasy();
          _collider.DestroyEasy();
        }
      }

      float GetLeftSlope(float y) {
        return -GetSlope(y, _leftSlopeCurvature, _leftSlopeWidth);
      }

      float GetRightSlope(float y) {
        return GetSlope(y, _rightSlopeCurvature, _rightSlopeWidth);
      }

      /// <summary>
      /// A quadratic Bézier in y with end values 1 and 0 and middle control (curvature + 1) / 2,
      /// scaled by slopeWidth. At y = 0.5, curvature 0 gives 0.5 (straight), 1 gives 0.75 and -1
      /// gives 0.25.
      /// </summary>
      float GetSlope(float y, float slopeCurvature, float slopeWidth) {
        /** y : [0; 1] -> x */

        float factor = (slopeCurvature * 0.5f + 0.5f);
        float invY = 1f - y;

        float xy = invY * invY * 1f
                 + 2f * invY * y * factor;

        float offset = xy * slopeWidth;

        return offset;
      }
      
      void CaptureComponents() {
        _renderer = GetComponent<MeshRenderer>();

        _meshFilter = GetComponent<MeshFilter>(); 
      }

      static Color Transparent(Color color) {
        color.a = 0f;
        return color;
      }

      void OnColorDataChange() {
        UpdateColors();
      }

      void SubscribeColorData() {
        // The implicit bool test skips an unassigned _colorData; OnDestroy unsubscribes so the
        // data stops calling back into a destroyed dune.
        if (_colorData) {
          _colorData.onChange += OnColorDataChange;
        }
      }

      void UnsubscribeColorData() {
        if (_colorData) {
          _colorData.onChange -= OnColorDataChange;
        }
      }
  #endregion ~ Methods
}
