// Stand-in for the engine's Canvas, CanvasGroup, CanvasScaler and RectTransformUtility: settings kept, point conversions computed; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }

		public float scaleFactor { get; set; } = 1f;

		// Layout and meshes are not built here, so there is nothing to bring up to date.
		public static void ForceUpdateCanvases()
		{
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;

		public bool interactable { get; set; } = true;

		public bool blocksRaycasts { get; set; } = true;
	}

	public static class RectTransformUtility
	{
		// Without a camera the screen point is the world point (overlay canvas); with one, the point is carried along the view direction onto the rect's plane.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world;
			if (cam == null)
			{
				world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			}
			else
			{
				Vector3 origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
				Vector3 direction = cam.transform.rotation * Vector3.forward;
				Vector3 normal = rect.rotation * Vector3.back;
				float denominator = Vector3.Dot(direction, normal);
				if (Mathf.Approximately(denominator, 0f))
				{
					return false;
				}
				float distance = Vector3.Dot(rect.position - origin, normal) / denominator;
				world = origin + direction * distance;
			}
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null)
			{
				return new Vector2(worldPoint.x, worldPoint.y);
			}
			return cam.WorldToScreenPoint(worldPoint);
		}
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight { get; set; }
	}
}
