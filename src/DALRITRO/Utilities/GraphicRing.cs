using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// A ring filling the rect: its outer edge touches the rect, its width is thickness, and
	/// fillAmount (0..1) draws that share of it clockwise from the top.
	/// </summary>
	public class GraphicRing : GraphicBase
	{
		[SerializeField]
		private float _thickness = 10f;

		[SerializeField, Range(0f, 1f)]
		private float _fillAmount = 1f;

		[SerializeField]
		private int _segments = 64;

		public float thickness
		{
			get { return _thickness; }
			set
			{
				_thickness = value;
				SetVerticesDirty();
			}
		}

		public float fillAmount
		{
			get { return _fillAmount; }
			set
			{
				_fillAmount = Mathf.Clamp01(value);
				SetVerticesDirty();
			}
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();

			int segments = Mathf.CeilToInt(Mathf.Max(1, _segments) * _fillAmount);
			if (segments <= 0)
			{
				return;
			}

			Rect rect = rectTransform.rect;
			Vector2 center = rect.center;
			float outerRadius = Mathf.Min(rect.width, rect.height) * 0.5f;
			float innerRadius = Mathf.Max(0f, outerRadius - _thickness);
			float totalAngle = _fillAmount * 2f * Mathf.PI;

			// Two vertices (outer, inner) per step, starting at the top and going clockwise.
			for (int i = 0; i <= segments; i++)
			{
				float angle = totalAngle * i / segments;
				Vector2 direction = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));

				UIVertex outer = UIVertex.simpleVert;
				outer.color = color;
				outer.position = center + direction * outerRadius;
				vh.AddVert(outer);

				UIVertex inner = UIVertex.simpleVert;
				inner.color = color;
				inner.position = center + direction * innerRadius;
				vh.AddVert(inner);
			}

			for (int i = 0; i < segments; i++)
			{
				int v = i * 2;
				vh.AddTriangle(v, v + 2, v + 1);
				vh.AddTriangle(v + 1, v + 2, v + 3);
			}
		}
	}
}
