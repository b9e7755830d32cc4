// Stand-in for the engine's Mesh and MeshFilter: the mesh really holds its vertex data and computes its bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] verticesValue = new Vector3[0];
		private int[] trianglesValue = new int[0];
		private Vector2[] uvValue = new Vector2[0];
		private Vector2[] uv2Value = new Vector2[0];
		private Vector2[] uv3Value = new Vector2[0];
		private Color[] colorsValue = new Color[0];
		private readonly List<Vector3>[] uvChannels = new List<Vector3>[8];

		/// <summary>
		/// The setter is internal here, while Unity lets any code assign Mesh.bounds.
		/// </summary>
		public Bounds bounds { get; internal set; }

		public Vector3[] vertices
		{
			get { return (Vector3[])this.verticesValue.Clone(); }
			set { this.verticesValue = (Vector3[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])this.trianglesValue.Clone(); }
			// Unlike Unity, assigning triangles here neither recalculates bounds nor checks the
			// indices against the vertex count, so bounds keep their old value until
			// RecalculateBounds is called.
			set { this.trianglesValue = (int[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])this.uvValue.Clone(); }
			set { this.uvValue = (Vector2[])value.Clone(); }
		}

		public Vector2[] uv2
		{
			get { return (Vector2[])this.uv2Value.Clone(); }
			set { this.uv2Value = (Vector2[])value.Clone(); }
		}

		public Vector2[] uv3
		{
			get { return (Vector2[])this.uv3Value.Clone(); }
			set { this.uv3Value = (Vector2[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])this.colorsValue.Clone(); }
			set { this.colorsValue = (Color[])value.Clone(); }
		}

		public void SetUVs(int channel, List<Vector3> uvs)
		{
			this.uvChannels[channel] = new List<Vector3>(uvs);
		}

		public void Clear()
		{
			this.verticesValue = new Vector3[0];
			this.trianglesValue = new int[0];
			this.uvValue = new Vector2[0];
			this.uv2Value = new Vector2[0];
			this.uv3Value = new Vector2[0];
			this.colorsValue = new Color[0];
			System.Array.Clear(this.uvChannels, 0, this.uvChannels.Length);
			this.bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (this.verticesValue.Length == 0)
			{
				this.bounds = new Bounds();
				return;
			}
			Bounds result = new Bounds(this.verticesValue[0], Vector3.zero);
			for (int i = 1; i < this.verticesValue.Length; i++)
			{
				result.Encapsulate(this.verticesValue[i]);
			}
			this.bounds = result;
		}
	}

	public sealed class MeshFilter : Component
	{
		private Mesh meshValue;
		private bool meshInstanced;

		public Mesh sharedMesh
		{
			get { return this.meshValue; }
			set
			{
				this.meshValue = value;
				this.meshInstanced = false;
			}
		}

		// Reading mesh gives this filter its own copy of a shared mesh, as the engine does.
		public Mesh mesh
		{
			get
			{
				if (!this.meshInstanced && this.meshValue != null)
				{
					// The copy leaves out the channels set through SetUVs, which Unity's instanced
					// copy keeps.
					Mesh copy = new Mesh();
					copy.name = this.meshValue.name;
					copy.vertices = this.meshValue.vertices;
					copy.triangles = this.meshValue.triangles;
					copy.uv = this.meshValue.uv;
					copy.uv2 = this.meshValue.uv2;
					copy.uv3 = this.meshValue.uv3;
					copy.colors = this.meshValue.colors;
					copy.bounds = this.meshValue.bounds;
					this.meshValue = copy;
				}
				this.meshInstanced = true;
				return this.meshValue;
			}
			set
			{
				this.meshValue = value;
				this.meshInstanced = true;
			}
		}
	}
}
