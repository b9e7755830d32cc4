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

		// A hit's rumble, the vibration preset at the path: both motors at half for a fifth of a second (placeholders).
		private static string[] Rumble(string preset)
		{
			return Supplies.Under(preset, "._leftLevel#0.5", "._leftDuration#0.2", "._rightLevel#0.5", "._rightDuration#0.2");
		}
	}
}
