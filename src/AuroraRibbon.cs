/*
 * Builds a flat grid mesh in the local YZ plane, one unit tall and one unit deep, and drives its
 * material through a per-renderer property block. Awake clamps the quad counts, derives the vertex
 * counts and fetches the components, then generates the mesh and sets up the property block; the
 * alpha setter relies on that block already existing. GenerateMesh writes positions, two UV sets
 * and triangles, and RebindVertices pushes the cached vertex array back into the mesh and
 * refreshes its bounds.
 */
using BitStrap;
using DALRITRO;
using UnityEngine;

/// <inheritdoc cref="SC.MeshRendererExposer"/>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class AuroraRibbon : MeshRendererExposer {
	#region Constants

	private static readonly int kAlphaPropID = Shader.PropertyToID("_Alpha");

	private static readonly int kRandomSeedPropID = Shader.PropertyToID("_RandomSeed");

	#endregion

	[SerializeField] private int _depthQuadsCount;
	[SerializeField] private int _heightQuadsCount;

	private int _depthVertsCount;
	private int _heightVertsCount;

	private Vector3[] _vertices;

	private Mesh _mesh;
	private MeshFilter _meshFilter;

	private float _alpha = 1f;

	private MaterialPropertyBlock _materialProps;

	#region Properties

	/// <summary>
	/// Clamped to 0..1 and sent to the shader's _Alpha at once. It needs Awake to have run first,
	/// because UpdateAlphaParam reuses the property block created in InitMaterial.
	/// </summary>
	public float alpha {
		get { return _alpha; }
		set {
			_alpha = Mathf.Clamp01(value);
			UpdateAlphaParam();
		}
	}

	#endregion

	#region Unity Methods

	private void Awake() {
		// At least one quad per side, so the 1/count step sizes in GenerateMesh never divide by
		// zero.
		_depthQuadsCount = Mathf.Max(1, _depthQuadsCount);
		_heightQuadsCount = Mathf.Max(1, _heightQuadsCount);

		_depthVertsCount = _depthQuadsCount + 1;
		_heightVertsCount = _heightQuadsCount + 1;

		_renderer = GetComponent<MeshRenderer>();
		_meshFilter = GetComponent<MeshFilter>();

		InitSortingOrder();
		GenerateMesh();
		InitMaterial();
	}

	private void Start() {
		RebindVertices();
	}

	#endregion

	/// <summary>
	/// Uses the vertex counts worked out in Awake, so it relies on Awake having run. The Mesh
	/// object is created on the first call and reused on later calls.
	/// </summary>
	[Button]
	private void GenerateMesh() {
		if (null == _mesh) {
			_meshFilter.mesh = _mesh = new Mesh();
		}

		var verticesCount = _depthVertsCount * _heightVertsCount;
		var triangles = new int[_depthQuadsCount * _heightQuadsCount * 6];
		var uvs = new Vector2[verticesCount];
		var uv2s = new Vector2[verticesCount];
		_vertices = new Vector3[verticesCount];

		var depthStep = 1f / _depthQuadsCount;
		var heightStep = 1f / _heightQuadsCount;

		// Vertices
		for (int i = 0; i < _depthVertsCount; i++) {
			for (int j = 0; j < _heightVertsCount; j++) {
				// Vertices are stored column by column: depth column i holds _heightVertsCount
				// vertices, from bottom to top.
				var index = i * _heightVertsCount + j;

				var depthStepFactor = i * depthStep;
				var heightStepFactor = j * heightStep;

				// The second UV's v lags one row behind and is clamped at 0. With 4 height quads,
				// rows j=0..4 give 0, 0, 0.25, 0.5 and 0.75.
				var uv0StepFactor = Mathf.Max(0f, (j - 1) * heightStep);

				var uv = new Vector2(depthStepFactor, heightStepFactor);
				var uv2 = new Vector2(0f, uv0StepFactor);

				_vertices[index] = new Vector3(0f, heightStepFactor, depthStepFactor);
				uvs[index] = uv;
				uv2s[index] = uv2;
			}
		}

		// Triangles
		for (int i = 0; i < _depthQuadsCount; i++) {
			for (int j = 0; j < _heightQuadsCount; j++) {
				var index = j + _heightQuadsCount * i;
				// Quad (i, j) uses corner a = i*H+j, the corner a+1 above it, and the matching
				// pair c and c+1 in column i+1. It splits into triangles (a, a+1, c+1) and (a,
				// c+1, c). With H=2, quad (1,0) gives 2,3,5 and 2,5,4.
				triangles[index * 6] = _heightVertsCount * i + j;
				triangles[index * 6 + 1] = _heightVertsCount * i + j + 1;
				triangles[index * 6 + 2] = _heightVertsCount * (i + 1) + j + 1;
				triangles[index * 6 + 3] = _heightVertsCount * i + j;
				triangles[index * 6 + 4] = _heightVertsCount * (i + 1) + j + 1;
				triangles[index * 6 + 5] = _heightVertsCount * (i + 1) + j;
			}
		}

		// Vertices are assigned before triangles, so the new index buffer never refers to vertices
		// the mesh doesn't have yet.
		RebindVertices();
        
		_mesh.triangles = triangles;
		_mesh.uv = uvs;
		_mesh.uv2 = uv2s;
	}

	private void RebindVertices() {
		_mesh.vertices = _vertices;
		_mesh.RecalculateBounds();
	}

	private void InitMaterial() {
		_materialProps = new MaterialPropertyBlock();
		_renderer.GetPropertyBlock(_materialProps);
		// Each instance gets its own random seed, so ribbons that share a material can still
		// differ.
		_materialProps.SetFloat(kRandomSeedPropID, UnityEngine.Random.value);
		_materialProps.SetFloat(kAlphaPropID, _alpha);
		_renderer.SetPropertyBlock(_materialProps);
	}

	private void UpdateAlphaParam() {
		_renderer.GetPropertyBlock(_materialProps);
		_materialProps.SetFloat(kAlphaPropID, _alpha);
		_renderer.SetPropertyBlock(_materialProps);
	}
}
