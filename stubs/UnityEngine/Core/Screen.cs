// Stand-in for the engine's Screen, Resolution, Cursor and QualitySettings: plain values the host may set; nothing is displayed.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public int refreshRate { get; set; }

		public override string ToString()
		{
			return this.width + " x " + this.height + " @ " + this.refreshRate + "Hz";
		}
	}

	public static class Screen
	{
		private static int widthValue = 1920;
		private static int heightValue = 1080;

		public static int width
		{
			get { return Screen.widthValue; }
		}

		public static int height
		{
			get { return Screen.heightValue; }
		}

		public static float dpi { get; set; } = 96f;

		public static bool fullScreen { get; set; } = true;

		public static Resolution currentResolution
		{
			get
			{
				Resolution resolution = new Resolution();
				resolution.width = Screen.widthValue;
				resolution.height = Screen.heightValue;
				resolution.refreshRate = 60;
				return resolution;
			}
		}

		public static Resolution[] resolutions
		{
			// Lists only the current resolution, where Unity lists every mode the display
			// supports.
			get { return new Resolution[] { Screen.currentResolution }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// Width and height change at once in this stub, whereas Unity applies a resolution
			// switch only after the current frame ends.
			Screen.widthValue = width;
			Screen.heightValue = height;
			Screen.fullScreen = fullscreen;
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
