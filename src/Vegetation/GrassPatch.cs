/*
 * Turns a sprite into a mesh on this object's MeshFilter and draws it with the sprite's texture
 * through a property block. Alongside the sprite's UVs, the mesh carries the wind factor and a
 * 0-to-1 height blend in UV2, and one random pair for the whole patch in UV3. Awake captures the
 * components and builds everything once; after that, the mesh is rebuilt only when a different
 * sprite is assigned. The renderer is switched off for probes, shadows and motion vectors, and
 * follows the component's enabled state.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using DALRITRO;

namespace Vegetation
{

	[ExecuteInEditMode]
	[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
	public class GrassPatch : MeshRendererExposer
	{
		private static readonly int kMainTexPropId = Shader.PropertyToID("_MainTex");

		#pragma warning disable 649
		[SerializeField]
		[Range(0f, 1f)]
		private float _windFactor = 1f;

		[SerializeField] private Sprite _sprite;
		[SerializeField] private bool _isFlipped;
		#pragma warning restore 649
		
		private Mesh _mesh;
		private MeshFilter _meshFilter;
		private MaterialPropertyBlock _propBlock;
		private bool _isAwaken;

		public Sprite sprite
		{
			get { return _sprite; }
			// Assigning the same sprite does nothing; a different one rebuilds the mesh and sets
			// the texture. isFlipped and _windFactor are read only during such a rebuild.
			set
			{
				if (value != _sprite)
				{
					_sprite = value;
					GenerateMesh();
					UpdateMaterialPropertyBlock();
				}
			}
		}

		public bool isFlipped
		{
			get { return _isFlipped; }
			set { _isFlipped = value; }
		}

		private void Awake()
		{
			_isAwaken = true;
			Capture();
			InitSortingOrder();
		}
		
		private void OnEnable()
		{
			_renderer.enabled = true;
		}

		private void OnDisable()
		{
			_renderer.enabled = false;
		}

		private void GenerateMesh()
		{
			// An existing shared mesh on the filter is reused and overwritten; a new mesh is
			// created only when none is set.
			if (null == _mesh)
			{
				_mesh = new Mesh();
				_meshFilter.sharedMesh = _mesh;
			}

			// With no sprite, the mesh keeps whatever geometry it already had.
			if (null != _sprite)
			{
				var meshTriangles = Array.ConvertAll(_sprite.triangles, i => (int)i);
				var meshVertices = Array.ConvertAll(_sprite.vertices, v => (Vector3) v);
				Vector2[] meshUV;
				Vector2[] meshUV2;
				Vector2[] meshUV3;

				if (_isFlipped)
				{
					var outerUV = UnityEngine.Sprites.DataUtility.GetOuterUV(_sprite);
					// Mirrors u inside the sprite's own atlas rect. For u bounds 0.25 and 0.5 the
					// sum is 0.75, so u 0.3 becomes 0.45. Only the image on the vertices is
					// mirrored; the vertices stay where they are.
					var horizontalOffset = outerUV.z + outerUV.x;

					meshUV = Array.ConvertAll(_sprite.uv, uv =>
					{
						var u = horizontalOffset - uv.x;
						var v = uv.y;

						return new Vector2(u, v);
					});
				}
				else
				{
					meshUV = _sprite.uv;
				}

				var minV = Mathf.Infinity;
				var maxV = -Mathf.Infinity;

				for (int i = 0, length = meshUV.Length; i < length; i++)
				{
					var v = meshUV[i].y;

					minV = Mathf.Min(minV, v);
					maxV = Mathf.Max(maxV, v);
				}

				meshUV2 = Array.ConvertAll(meshUV, uv =>
				{
					// Normalises v across the sprite: with v from 0.1 to 0.5, a vertex at 0.3 gets
					// 0.5. If every v is equal, InverseLerp gives 0 for all vertices.
					var windBlend = Mathf.InverseLerp(minV, maxV, uv.y);

					return new Vector2(_windFactor, windBlend);
				});

				var noise = new Vector2(DALRITRO.Utilities.RandomUtility.fromZeroToOne, DALRITRO.Utilities.RandomUtility.fromZeroToOne);
				// Every vertex gets the same pair, drawn once per rebuild.
				meshUV3 = Array.ConvertAll(meshUV, uv => noise);

				_mesh.Clear();
				_mesh.vertices = meshVertices;
				_mesh.triangles = meshTriangles;
				_mesh.uv = meshUV;
				_mesh.uv2 = meshUV2;
				_mesh.uv3 = meshUV3;
				_mesh.RecalculateBounds();
			}
		}

		private void UpdateMaterialPropertyBlock()
		{
			if (null != _renderer && null != _sprite)
			{
				// Reading the block first keeps any other properties already set on the renderer;
				// only _MainTex is replaced.
				_renderer.GetPropertyBlock(_propBlock);
				_propBlock.SetTexture(kMainTexPropId, _sprite.texture);
				_renderer.SetPropertyBlock(_propBlock);
			}
		}

		private void UpdateMeshRenderer()
		{
			_renderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
			_renderer.lightProbeUsage = LightProbeUsage.Off;
			_renderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
			_renderer.shadowCastingMode = ShadowCastingMode.Off;
			_renderer.receiveShadows = false;
		}

		private void Capture()
		{
			_propBlock = new MaterialPropertyBlock();
			_renderer = GetComponent<MeshRenderer>();
			_meshFilter = GetComponent<MeshFilter>();
			_mesh = _meshFilter.sharedMesh;
			GenerateMesh();
			UpdateMaterialPropertyBlock();
			UpdateMeshRenderer();
		}
	}
}
