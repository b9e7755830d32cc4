// The Resources and scene fields of the shop scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kShopResources =
		{
		};

		private static readonly Supply[] kShopScenes =
		{
		};
	}
}
