// Stand-in for the engine's ScrollRect: normalized positions computed from the content and viewport rects; onValueChanged
// raised in LateUpdate when the content has moved or the content or view changed size since the last frame, as the engine
// does; no scrolling input or inertia.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType
		{
			Unrestricted = 0,
			Elastic = 1,
			Clamped = 2
		}

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		private RectTransform viewportValue;
		private Vector3 prevPosition;
		private Vector2 prevContentSize;
		private Vector2 prevViewSize;

		public RectTransform content { get; set; }

		public bool horizontal { get; set; } = true;

		public bool vertical { get; set; } = true;

		/// <summary>
		/// Only stored here. Unity's LateUpdate moves content that has left its bounds, easing it
		/// back for Elastic and holding it inside for Clamped; this stub never moves the content by
		/// itself.
		/// </summary>
		public MovementType movementType { get; set; } = MovementType.Elastic;

		public Vector2 velocity { get; set; }

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public RectTransform viewport
		{
			get { return this.viewportValue; }
			set { this.viewportValue = value; }
		}

		private RectTransform ViewRect
		{
			get { return this.viewportValue != null ? this.viewportValue : this.transform as RectTransform; }
		}

		public void StopMovement()
		{
			this.velocity = Vector2.zero;
		}

		public float horizontalNormalizedPosition
		{
			get { return this.GetNormalizedPosition(0); }
			set { this.SetNormalizedPosition(value, 0); }
		}

		public float verticalNormalizedPosition
		{
			get { return this.GetNormalizedPosition(1); }
			set { this.SetNormalizedPosition(value, 1); }
		}

		// The content's rectangle in the view's local space (content taken as an unscaled, unrotated child of the view).
		private bool GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
		{
			viewMin = viewSize = contentMin = contentSize = 0f;
			RectTransform view = this.ViewRect;
			if (this.content == null || view == null)
			{
				return false;
			}
			Rect viewRect = view.rect;
			Vector3 contentOrigin = view.InverseTransformPoint(this.content.position);
			Rect contentRect = this.content.rect;
			viewMin = axis == 0 ? viewRect.xMin : viewRect.yMin;
			viewSize = axis == 0 ? viewRect.width : viewRect.height;
			contentMin = (axis == 0 ? contentOrigin.x + contentRect.xMin : contentOrigin.y + contentRect.yMin);
			contentSize = axis == 0 ? contentRect.width : contentRect.height;
			return true;
		}

		private float GetNormalizedPosition(int axis)
		{
			float viewMin, viewSize, contentMin, contentSize;
			if (!this.GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
			{
				return 0f;
			}
			if (contentSize <= viewSize)
			{
				return viewMin > contentMin ? 1f : 0f;
			}
			return (viewMin - contentMin) / (contentSize - viewSize);
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			float viewMin, viewSize, contentMin, contentSize;
			if (!this.GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
			{
				return;
			}
			float hidden = contentSize - viewSize;
			float newContentMin = viewMin - value * hidden;
			float delta = newContentMin - contentMin;
			if (Mathf.Abs(delta) <= 0.01f)
			{
				return;
			}
			Vector3 local = this.content.localPosition;
			if (axis == 0)
			{
				local.x += delta;
			}
			else
			{
				local.y += delta;
			}
			this.content.localPosition = local;
		}

		protected virtual void LateUpdate()
		{
			RectTransform view = this.ViewRect;
			if (this.content == null || view == null)
			{
				return;
			}
			Vector3 position = this.content.localPosition;
			Vector2 contentSize = this.content.rect.size;
			Vector2 viewSize = view.rect.size;
			if (position != this.prevPosition || contentSize != this.prevContentSize || viewSize != this.prevViewSize)
			{
				this.onValueChanged.Invoke(new Vector2(this.horizontalNormalizedPosition, this.verticalNormalizedPosition));
				this.prevPosition = position;
				this.prevContentSize = contentSize;
				this.prevViewSize = viewSize;
			}
		}
	}
}
