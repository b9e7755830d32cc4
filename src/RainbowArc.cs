/*
 * Builds a flat arc-band mesh in the local XY plane and feeds the shader its textures, alpha and a
 * phase value through a per-renderer property block. Awake sets the sorting order, generates the
 * mesh and creates the property block. Setup and the phase setter both reuse that block, so they
 * need Awake to have run. The arc sweeps counterclockwise from the +X axis through _arcAngle
 * degrees, between the inner and outer radius.
 */
using BitStrap;
using DALRITRO;
using UnityEngine;

/// <inheritdoc cref="MeshRendererExposer"/>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class RainbowArc : MeshRendererExposer {
	#region Constants

	private const float kDefaultArcAngle = 120f;
	private const int kDefaultLengthQuadsCount = 32;
	private const int kDefaultHeightQuadsCount = 2;

	#endregion

	#region Properties

	public float phase {
		get { return _phase; }
		set {
			// Clamped to 0..1 before it reaches the shader's _Phase.
			_phase = Mathf.Clamp01(value);
			UpdatePhaseParam();
		}
	}

	#endregion

	#region Static Fields

	private static readonly int kMainTexPropID = Shader.PropertyToID("_MainTex");

	private static readonly int kMaskTexPropID = Shader.PropertyToID("_MaskTex");

	private static readonly int kPhasePropID = Shader.PropertyToID("_Phase");

	private static readonly int kAlphaPropID = Shader.PropertyToID("_Alpha");

	#endregion

	#region Fields

	[SerializeField, Range(0, 360)] private float _arcAngle = kDefaultArcAngle;

	[SerializeField] private float _innerRadius = 0.5f;
	[SerializeField] private float _outerRadius = 1f;

	[SerializeField] private int _lengthQuadsCount = kDefaultLengthQuadsCount;
	[SerializeField] private int _heightQuadsCount = kDefaultHeightQuadsCount;

	private Vector3[] _vertices;

	private Mesh _mesh;
	private MeshFilter _meshFilter;

	private float _phase;

	private MaterialPropertyBlock _materialProps;

	#endregion

	#region Unity Methods

	private void Awake() {
		InitSortingOrder();
		GenerateMesh();
		InitMaterial();
	}

	#endregion

	#region Interface

	/// <summary>
	/// Reads the current block first, so values set earlier, such as _Phase, are kept alongside the
	/// new textures and alpha.
	/// </summary>
	public void Setup(Texture2D main, Texture2D mask, float alpha) {
		_renderer.GetPropertyBlock(_materialProps);
		_materialProps.SetTexture(kMainTexPropID, main);
		_materialProps.SetTexture(kMaskTexPropID, mask);
		_materialProps.SetFloat(kAlphaPropID, alpha);
		_renderer.SetPropertyBlock(_materialProps);
	}

	#endregion

	/// <summary>
	/// Called at the start of GenerateMesh, so the button can regenerate the mesh without relying
	/// on Awake.
	/// </summary>
	private void CaptureComponents() {
		_renderer = GetComponent<MeshRenderer>();
		_meshFilter = GetComponent<MeshFilter>();
	}

	private void CreateMesh() {
		// A new mesh is created when none is cached or the filter has lost its mesh. Otherwise the
		// cached mesh is reused and assigned to the filter again.
		if (_mesh == null || _meshFilter.mesh == null) {
			_mesh = new Mesh();
		}

		_meshFilter.mesh = _mesh;
	}

	[Button]
	private void GenerateMesh() {
		CaptureComponents();
		CreateMesh();

		// Clamping to at least one quad avoids division by zero in the step sizes below.
		_lengthQuadsCount = Mathf.Max(1, _lengthQuadsCount);
		_heightQuadsCount = Mathf.Max(1, _heightQuadsCount);

		var arcAngleInRad = _arcAngle * Mathf.Deg2Rad;

		var verticalVertsCount = _lengthQuadsCount + 1;
		var horizontalVertsCount = _heightQuadsCount + 1;
		// With the defaults this gives 33 columns × 3 rows = 99 vertices and 32 × 2 × 6 = 384
		// triangle indices.
		var verticesCount = verticalVertsCount * horizontalVertsCount;

		var triangles = new int[_lengthQuadsCount * _heightQuadsCount * 6];
		var uvs = new Vector2[verticesCount];
		_vertices = new Vector3[verticesCount];

		var lengthStep = 1f / _lengthQuadsCount;
		var heightStep = 1f / _heightQuadsCount;

		// The default 120° over 32 quads gives steps of 3.75° each.
		var angleStep = arcAngleInRad / _lengthQuadsCount;

		// Generate vertices.
		for (int lengthStepFactor = 0; lengthStepFactor < verticalVertsCount; lengthStepFactor++) {
			var u = lengthStepFactor * lengthStep;
			var angle = lengthStepFactor * angleStep;
			var normalizedPos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

			for (int heightStepFactor = 0; heightStepFactor < horizontalVertsCount; heightStepFactor++) {
				var v = heightStepFactor * heightStep;
				// Uses 1 - v, so v = 0 lies on the outer radius and v = 1 on the inner one. With
				// radii 0.5 and 1 and two height quads, the rows lie at 1, 0.75 and 0.5.
				var radius = Mathf.Lerp(_innerRadius, _outerRadius, 1f - v);
				var pos = normalizedPos * radius;
				var uv = new Vector2(u, v);

				// Vertices are stored per column along the arc, and each column holds
				// horizontalVertsCount vertices from outer to inner.
				var index = lengthStepFactor * horizontalVertsCount + heightStepFactor;
				_vertices[index] = pos;
				uvs[index] = uv;
			}
		}

		// Generate triangles.
		for (int lengthStepFactor = 0; lengthStepFactor < _lengthQuadsCount; lengthStepFactor++) {
			for (int heightStepFactor = 0; heightStepFactor < _heightQuadsCount; heightStepFactor++) {
				var index = heightStepFactor + _heightQuadsCount * lengthStepFactor;
				// Each quad splits into triangles (a, a+1, b+1) and (a, b+1, b), where a is this
				// column's vertex at the current row and b is the same row in the next column.
				triangles[index * 6] = horizontalVertsCount * lengthStepFactor + heightStepFactor;
				triangles[index * 6 + 1] = horizontalVertsCount * lengthStepFactor + heightStepFactor + 1;
				triangles[index * 6 + 2] = horizontalVertsCount * (lengthStepFactor + 1) + heightStepFactor + 1;
				triangles[index * 6 + 3] = horizontalVertsCount * lengthStepFactor + heightStepFactor;
				triangles[index * 6 + 4] = horizontalVertsCount * (lengthStepFactor + 1) + heightStepFactor + 1;
				triangles[index * 6 + 5] = horizontalVertsCount * (lengthStepFactor + 1) + heightStepFactor;
			}
		}

		// Clearing first drops the old triangles, so assigning a smaller vertex array than before
		// doesn't fail against stale indices.
		_mesh.Clear();
		_mesh.vertices = _vertices;
		_mesh.triangles = triangles;
		_mesh.uv = uvs;
		_mesh.RecalculateBounds();
	}

	/// <summary>
	/// Pushes the initial phase of 0, so the shader starts from a known value.
	/// </summary>
	private void InitMaterial() {
		_materialProps = new MaterialPropertyBlock();
		UpdatePhaseParam();
	}

	private void UpdatePhaseParam() {
		_renderer.GetPropertyBlock(_materialProps);
		_materialProps.SetFloat(kPhasePropID, _phase);
		_renderer.SetPropertyBlock(_materialProps);
	}
}
