// The Resources and scene fields of the event scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kEventResources =
		{
		};

		private static readonly Supply[] kEventScenes =
		{
		};
	}
}
