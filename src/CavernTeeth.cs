/*
 * Generates a row of random teeth along the x axis as a single mesh. Each tooth is a four-vertex
 * quad with its base on y = 0, its top at a random length, and a random gap before the next tooth.
 * Like the cavern hole, it seeds the global UnityEngine.Random in InitRandom and restores that
 * state before each build, so only Randomize yields a new row. Every build creates a fresh Mesh
 * and assigns it as the filter's shared mesh, with one colour on all vertices.
 */
using System;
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
public class CavernTeeth : MeshRendererExposer {
  #region Constants
    const float kTwoPi = Mathf.PI * 2f;
    const float kQuarterPi = Mathf.PI * 0.25f;
  #endregion ~ Constants


  #region Fields
    [SerializeField]
    int _detalization = 16;

    [SerializeField]
    FloatRange _toothWidth = new FloatRange(1f, 2f);

    [SerializeField]
    FloatRange _toothGap = new FloatRange(0.25f, 0.5f);

    [SerializeField]
    [MinMaxRange(0f, 1f)]
    FloatRange _toothSharpness = new FloatRange(0f, 1f);

    [SerializeField]
    [MinMaxRange(0f, 1f)]
    FloatRange _toothLength = new FloatRange(0.5f, 1f);

    [SerializeField]
    [MinMaxRange(0f, 2f)]
    FloatRange _toothSkew = new FloatRange(0.1f, 0.2f);

    [SerializeField]
    [MinMaxRange(-1f, 1f)]
    FloatRange _toothTop = new FloatRange(-1f, 1f);

    [SerializeField]
    Color _color = Color.white;
  #endregion ~ Fields


  #region Variables
    UnityEngine.Random.State _randomState;
    Mesh _mesh;
    MeshFilter _meshFilter;

    Vector3[] _vertices;

    bool _isAwaken = false;
  #endregion ~ Variables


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

    [Button]
    void GenerateMesh() {
      _mesh = new Mesh();
      _meshFilter.sharedMesh = _mesh;

      RestoreRandom();

      var verticesCount = _detalization * 4;
      var indicesCount = _detalization * 6;

      var colors = new Color[verticesCount];
      var triangles = new int[indicesCount];

      var vertices = new Vector3[verticesCount];
      _vertices = vertices;

      float tcase = 0f;

      for (int i = 0; i < _detalization; i++) {
        float toothLength = _toothLength.Random();

        float toothWidth = _toothWidth.Random();

        // The base runs from tcase to tcase + width. The top is centred on the base midpoint,
        // shifted by a random-signed skew proportional to the tooth length.
        float tnext = tcase + toothWidth;
        float tmiddle = (tcase + tnext) * 0.5f;
        float toothSkew = RandomUtility.minusOneOrOne * _toothSkew.Random() * toothLength;

        tmiddle += toothSkew;

        float toothSharpness = _toothSharpness.Random();
        // The top width is width times sharpness, so sharpness 0 meets in a point and sharpness 1
        // keeps the top as wide as the base. takt raises or lowers only the top-left vertex, by at
        // most half that width.
        float half = toothWidth * toothSharpness * 0.5f;

        float takt = half * _toothTop.Random();

        var factor = 1f;

        int index = i * 4;
        // Example: tcase 0, width 1.5, sharpness 0.4 and no skew give a base from 0 to 1.5 and top
        // corners at 1.05 and 0.45; a gap of 0.3 then starts the next tooth at 1.8.
        vertices[index    ] = new Vector3(factor * (tcase             ), 0f            , 0f);
        vertices[index + 1] = new Vector3(factor * (tnext             ), 0f            , 0f);
        vertices[index + 2] = new Vector3(factor * (tmiddle + half    ), 0f + toothLength, 0f);
        vertices[index + 3] = new Vector3(factor * (tmiddle - half    ), 0f + toothLength + takt, 0f);

        tcase = tnext + _toothGap.Random();
      }

      for (int i = 0; i < _detalization; i++) {
        int indexTri = i * 6;
        int indexVert = i * 4;

        // Splits the quad along the base-left to top-right diagonal into (0,2,1) and (0,3,2), both
        // clockwise in the XY plane.
        triangles[indexTri    ] = indexVert;
        triangles[indexTri + 1] = indexVert + 2;
        triangles[indexTri + 2] = indexVert + 1;

        triangles[indexTri + 3] = indexVert;
        triangles[indexTri + 4] = indexVert + 3;
        triangles[indexTri + 5] = indexVert + 2;
      }

      for (int i = 0; i < verticesCount; i++) {
        colors[i] = _color;
      }

      _mesh.Clear();
      _mesh.vertices = vertices;
      _mesh.triangles = triangles;
      _mesh.colors = colors;

      _mesh.RecalculateBounds();
    }

    void InitRandom() {
      UnityEngine.Random.InitState(System.DateTime.Now.GetHashCode());
      _randomState = UnityEngine.Random.state;
    }

    void RestoreRandom() {
      // Replays the state saved by InitRandom, so repeated GenerateMesh calls rebuild identical
      // teeth.
      UnityEngine.Random.state = _randomState;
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
