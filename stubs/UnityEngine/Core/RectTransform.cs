// Stand-in for the engine's RectTransform: a Transform that keeps anchors, pivot and size; rect is derived from them; no layout pass.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		private Vector2 pivotValue = new Vector2(0.5f, 0.5f);
		private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			RectTransform rectOther = other as RectTransform;
			if (rectOther != null)
			{
				this.CopyRectValues(rectOther);
			}
		}

		internal void CopyRectValues(RectTransform other)
		{
			this.anchorMinValue = other.anchorMinValue;
			this.anchorMaxValue = other.anchorMaxValue;
			this.pivotValue = other.pivotValue;
			this.sizeDeltaValue = other.sizeDeltaValue;
		}

		public Vector2 anchorMin
		{
			get { return this.anchorMinValue; }
			set { this.anchorMinValue = value; }
		}

		public Vector2 anchorMax
		{
			get { return this.anchorMaxValue; }
			set { this.anchorMaxValue = value; }
		}

		public Vector2 pivot
		{
			get { return this.pivotValue; }
			set { this.pivotValue = value; }
		}

		public Vector2 sizeDelta
		{
			get { return this.sizeDeltaValue; }
			set { this.sizeDeltaValue = value; }
		}

		private Vector2 ParentSize()
		{
			RectTransform parentRect = this.parentTransform as RectTransform;
			return parentRect != null ? parentRect.rect.size : Vector2.zero;
		}

		// The point in the parent's space that anchoredPosition is measured from.
		private Vector2 AnchorReference()
		{
			RectTransform parentRect = this.parentTransform as RectTransform;
			if (parentRect == null)
			{
				return Vector2.zero;
			}
			Rect parentArea = parentRect.rect;
			Vector2 anchor = new Vector2(
				Mathf.Lerp(this.anchorMinValue.x, this.anchorMaxValue.x, this.pivotValue.x),
				Mathf.Lerp(this.anchorMinValue.y, this.anchorMaxValue.y, this.pivotValue.y));
			return parentArea.min + Vector2.Scale(parentArea.size, anchor);
		}

		public Vector2 anchoredPosition
		{
			get
			{
				Vector3 local = this.localPosition;
				return new Vector2(local.x, local.y) - this.AnchorReference();
			}
			set
			{
				Vector2 reference = this.AnchorReference();
				this.localPosition = new Vector3(reference.x + value.x, reference.y + value.y, this.localPosition.z);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 size = this.sizeDeltaValue + Vector2.Scale(this.anchorMaxValue - this.anchorMinValue, this.ParentSize());
				return new Rect(-this.pivotValue.x * size.x, -this.pivotValue.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin
		{
			get { return this.anchoredPosition - Vector2.Scale(this.sizeDeltaValue, this.pivotValue); }
			set
			{
				Vector2 offset = value - this.offsetMin;
				this.sizeDeltaValue -= offset;
				this.anchoredPosition += Vector2.Scale(offset, Vector2.one - this.pivotValue);
			}
		}

		public Vector2 offsetMax
		{
			get { return this.anchoredPosition + Vector2.Scale(this.sizeDeltaValue, Vector2.one - this.pivotValue); }
			set
			{
				Vector2 offset = value - this.offsetMax;
				this.sizeDeltaValue += offset;
				this.anchoredPosition += Vector2.Scale(offset, this.pivotValue);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 parentSize = this.ParentSize();
			Vector2 delta = this.sizeDeltaValue;
			delta[i] = size - parentSize[i] * (this.anchorMaxValue[i] - this.anchorMinValue[i]);
			this.sizeDeltaValue = delta;
		}

		// Corners in order bottom-left, top-left, top-right, bottom-right.
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			// A null array or one with fewer than four elements throws here, whereas Unity logs an
			// error and returns without touching the array.
			Rect area = this.rect;
			fourCornersArray[0] = new Vector3(area.xMin, area.yMin, 0f);
			fourCornersArray[1] = new Vector3(area.xMin, area.yMax, 0f);
			fourCornersArray[2] = new Vector3(area.xMax, area.yMax, 0f);
			fourCornersArray[3] = new Vector3(area.xMax, area.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			this.GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++)
			{
				fourCornersArray[i] = this.TransformPoint(fourCornersArray[i]);
			}
		}
	}
}
