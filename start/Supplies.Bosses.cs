// The Resources and scene fields of the boss race scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kBossResources =
		{
		};

		private static readonly Supply[] kBossScenes =
		{
		};
	}
}
