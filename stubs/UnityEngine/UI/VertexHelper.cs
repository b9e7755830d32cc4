// Stand-in for the engine's UI mesh building: VertexHelper really holds vertices and triangle indices; mesh effects modify them.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Vector4 tangent;
		public Color32 color;
		public Vector4 uv0;
		public Vector4 uv1;
		public Vector4 uv2;
		public Vector4 uv3;

		public static UIVertex simpleVert = new UIVertex
		{
			position = Vector3.zero,
			normal = Vector3.back,
			tangent = new Vector4(1f, 0f, 0f, -1f),
			color = new Color32(255, 255, 255, 255),
			uv0 = Vector4.zero,
			uv1 = Vector4.zero,
			uv2 = Vector4.zero,
			uv3 = Vector4.zero
		};
	}
}

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		private readonly List<UIVertex> vertices = new List<UIVertex>();
		private readonly List<int> indices = new List<int>();

		public int currentVertCount
		{
			get { return this.vertices.Count; }
		}

		public void Clear()
		{
			this.vertices.Clear();
			this.indices.Clear();
		}

		public void AddVert(UIVertex v)
		{
			this.vertices.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			this.indices.Add(idx0);
			this.indices.Add(idx1);
			this.indices.Add(idx2);
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i)
		{
			vertex = this.vertices[i];
		}

		public void SetUIVertex(UIVertex vertex, int i)
		{
			this.vertices[i] = vertex;
		}

		// Four corners in order; two triangles 0-1-2 and 2-3-0.
		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = this.vertices.Count;
			for (int i = 0; i < 4; i++)
			{
				this.vertices.Add(verts[i]);
			}
			this.AddTriangle(start, start + 1, start + 2);
			this.AddTriangle(start + 2, start + 3, start);
		}

		// Replaces the content with the stream, each three vertices forming one triangle (as the engine does).
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			List<UIVertex> copy = new List<UIVertex>(verts);
			this.Clear();
			this.vertices.AddRange(copy);
			for (int i = 0; i + 2 < copy.Count; i += 3)
			{
				this.AddTriangle(i, i + 1, i + 2);
			}
		}

		// One vertex per triangle corner, in index order.
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int index in this.indices)
			{
				stream.Add(this.vertices[index]);
			}
		}
	}

	public interface IMeshModifier
	{
		void ModifyMesh(Mesh mesh);

		void ModifyMesh(VertexHelper verts);
	}

	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		protected Graphic graphic
		{
			get { return this.GetComponent<Graphic>(); }
		}

		// UI meshes are never built into a Mesh here.
		public virtual void ModifyMesh(Mesh mesh)
		{
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}
}
