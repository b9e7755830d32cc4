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

		// A hit's rumble, the vibration preset at the path: both motors at half for a fifth of a second (placeholders).
		private static string[] Rumble(string preset)
		{
			return Supplies.Under(preset, "._leftLevel#0.5", "._leftDuration#0.2", "._rightLevel#0.5", "._rightDuration#0.2");
		}
	}
}
