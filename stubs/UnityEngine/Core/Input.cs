// Stand-in for the engine's Input: nothing is pressed or touched unless the host sets it through the Host* members.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public int tapCount { get; set; }
	}

	public static class Input
	{
		private static readonly bool[] mouseButtons = new bool[3];

		/// <summary>Host hook: the touches of the current frame.</summary>
		public static readonly List<Touch> HostTouches = new List<Touch>();

		/// <summary>Host hook: holds or releases a mouse button (0 left, 1 right, 2 middle).</summary>
		public static void HostSetMouseButton(int button, bool pressed)
		{
			Input.mouseButtons[button] = pressed;
		}

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < Input.mouseButtons.Length && Input.mouseButtons[button];
		}

		public static int touchCount
		{
			get { return Input.HostTouches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return Input.HostTouches[index];
		}
	}
}
