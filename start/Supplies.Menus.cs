// The Resources and scene fields of the menus, input, notifications, travel book and outro, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kMenuResources =
		{
			new Supply("Prefabs/Managers/TravelBookManager", typeof(TravelBook.TravelBookManager),
				"_renderer._camera"),
		};

		private static readonly Supply[] kMenuScenes =
		{
		};
	}
}
