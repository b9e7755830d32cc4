// The Resources and scene fields of the boss race scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kBossResources =
		{
			// The travel book the boss scenes unlock photos in.
			new Supply("Prefabs/Managers/TravelBookManager", typeof(TravelBook.TravelBookManager),
				"_renderer._camera"),
		};

		// The fields of BaseRaceManager that every boss scene sets (read before kBossScenes: same file, textual order).
		private static readonly string[] kBossRaceFields =
		{
			"_zoneManager:RaceZoneManager",
			"_rootCanvasGroup",
			"_camera",
			"_cameraParallax",
			"_eclipse",
			"_uiController",
			"_raceCounters",
			"_worldBuilder._obstacleGenerator",
			"_worldBuilder._mushroomGenerator:DummyMushroomGenerator",
			"_worldBuilder._powerupGenerator:UsualPowerupGenerator",
			"_vehicleLoader:UsualVehicleLoader",
			"_failController",
			"_switcher",
			"_weatherController",
			"_reactionController",
			"_projectileRoot",
			"_speechBubbleRoot",
			"_overlayCanvas",
			"_dialoguePlayer",
			"_modificatorGenerator:UsualModificatorGenerator",
			"_modificatorStash:UsualModificatorStash",
		};

		private static readonly Supply[] kBossScenes =
		{
			new Supply(null, typeof(NFB_Manager), Supplies.With(Supplies.kBossRaceFields,
				"_markerGenerator",
				"_chuchunya",
				"_winController._finishBushLink")),
		};

		private static string[] With(string[] common, params string[] own)
		{
			string[] all = new string[common.Length + own.Length];
			common.CopyTo(all, 0);
			own.CopyTo(all, common.Length);
			return all;
		}
	}
}
