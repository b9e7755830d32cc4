// The Resources and scene fields of the landing scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kLandingResources =
		{
		};

		private static readonly Supply[] kLandingScenes =
		{
		};
	}
}
