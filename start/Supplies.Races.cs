// The Resources and scene fields of the usual race scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kRaceResources =
		{
		};

		private static readonly Supply[] kRaceScenes =
		{
		};
	}
}
