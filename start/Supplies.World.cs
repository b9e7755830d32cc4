// The Resources and scene fields of the world around the races (reactions, mirages, weather, camera, effects), in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kWorldResources =
		{
		};

		private static readonly Supply[] kWorldScenes =
		{
		};

		// What a race shows by day part, told by its weather controller's day part handler: a sky by day and one in the evening
		// (placeholders: blank objects on the camera).
		private static string[] DayParts()
		{
			return new[]
			{
				"/DaySky:DayPartDependentObject@_camera",
				"/DaySky:DayPartDependentObject._dayPart#Day",
				"/EveningSky:DayPartDependentObject@_camera",
				"/EveningSky:DayPartDependentObject._dayPart#Evening",
			};
		}

		// The race's cloudy weather: one layer of clouds on its parallax layer, 0.5 across (a placeholder); no clouds in it (the
		// Resources hold no cloud).
		private static string[] Clouds(string cloudy)
		{
			return Supplies.Under(cloudy, "._preset", "._layers[1]+WunderCameraParallaxLayer", "._layers.0._parallaxLayer=._layers.0.WunderCameraParallaxLayer",
				"._layers.0._parallaxLayer._factor#0.5,1", "._layers.0._preset", "._layers.0._container");
		}

		// A hit's rumble, the vibration preset at the path: both motors at half for a fifth of a second (placeholders).
		private static string[] Rumble(string preset)
		{
			return Supplies.Under(preset, "._leftLevel#0.5", "._leftDuration#0.2", "._rightLevel#0.5", "._rightDuration#0.2");
		}
	}
}
