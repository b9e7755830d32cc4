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
	}
}
