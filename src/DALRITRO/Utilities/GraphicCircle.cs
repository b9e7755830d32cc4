using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// A filled disc touching the rect's shorter sides, built as a fan of triangles around the
	/// centre.
	/// </summary>
	public class GraphicCircle : GraphicBase
	{
		[SerializeField]
		private int _segments = 64;

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();

			int segments = Mathf.Max(3, _segments);
			Rect rect = rectTransform.rect;
			Vector2 center = rect.center;
			float radius = Mathf.Min(rect.width, rect.height) * 0.5f;

			UIVertex middle = UIVertex.simpleVert;
			middle.color = color;
			middle.position = center;
			vh.AddVert(middle);

			for (int i = 0; i <= segments; i++)
			{
				float angle = 2f * Mathf.PI * i / segments;
				UIVertex edge = UIVertex.simpleVert;
				edge.color = color;
				edge.position = center + new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * radius;
				vh.AddVert(edge);
			}

			for (int i = 1; i <= segments; i++)
			{
				vh.AddTriangle(0, i, i + 1);
			}
		}
	}
}
