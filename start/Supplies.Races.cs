// The Resources and scene fields of the usual race scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kRaceResources =
		{
		};

		// The fields of BaseUsualRaceManager that every usual race scene sets (read before kRaceScenes: same file, textual
		// order). The ground is SWR's plank road: it is the one ground generator among the game's classes. What the table
		// has no form for is not here: assets whose OnEnable reads the prefabs they hold (the vehicle, effects and rider
		// containers), the backpack (a scene object no manager field reaches), plain values (the switcher's landing, the
		// race zone's name), the camera's tag and effector list.
		private static readonly string[] kUsualRaceFields =
		{
			"_zoneManager:RaceZoneManager+RaceMainZone",
			"_rootCanvasGroup",
			"_camera",
			"_camera._follower",
			"_camera._anchors",
			"_camera._slave+Camera",
			"_camera._guide",
			"_camera._encloser",
			"_cameraParallax",
			"_eclipse",
			"_startEclipsePreset",
			"_uiController",
			"_raceCounters._canvasGroup",
			"_worldBuilder._obstacleGenerator",
			"_worldBuilder._surfacePathGenerator:SimplePathGenerator._proceduralGeneratorPrototype:SimpleSlopeSegmentGenerator",
			"_worldBuilder._surfaceGenerator:SWR_GroundSurfaceGenerator._pathGenerator=_worldBuilder._surfacePathGenerator",
			"_worldBuilder._surfaceGenerator._spawnParent",
			"_worldBuilder._surfaceGenerator._plankPrefab._sprite",
			"_worldBuilder._surfaceGenerator._plankPrefab._rainGlow._rainGlowSprite",
			"_worldBuilder._surfaceGenerator._plankPrefab._preset",
			"_worldBuilder._mushroomGenerator:DummyMushroomGenerator",
			"_worldBuilder._powerupGenerator:UsualPowerupGenerator",
			"_vehicleLoader:UsualVehicleLoader._follower=_camera._follower",
			"_vehicleLoader._driverLoader",
			"_vehicleLoader._coopHandler",
			"_failController",
			"_switcher._config:RaceSceneSwitcherConfig._eclipsePreset",
			"_switcher._eclipse=_eclipse",
			"_weatherController._camera=_camera",
			"_weatherController._root",
			"_weatherController._container._configs._list[1]._prefabs:Cloudy[1]",
			"_dialoguePlayer",
			"_reactionController._dialoguePlayer=_dialoguePlayer",
			"_reactionController._poseDispatcher",
			"_projectileRoot",
			"_speechBubbleRoot+Canvas",
			"_overlayCanvas",
			"_modificatorStash:UsualModificatorStash",
			"_modificatorGenerator:UsualModificatorGenerator._stash=_modificatorStash",
		};

		private static readonly Supply[] kRaceScenes =
		{
			new Supply(null, typeof(NFR_Manager), Supplies.With(Supplies.kUsualRaceFields,
				"_eventTrigger")),
			// WFR: the ground's path lies on a landscape path, which the event's controller tilts.
			new Supply(null, typeof(WFR_Manager), Supplies.With(Supplies.kUsualRaceFields,
				"_worldBuilder._surfacePathGenerator._master:SimplePathGenerator._proceduralGeneratorPrototype:SimpleSlopeSegmentGenerator",
				"_sleeperQuest",
				"_eventController._rockObstacleGenerator",
				"_eventController._modificatorGenerator._stash=_eventController._modificatorStash")),
			new Supply(null, typeof(GFR_Manager), Supplies.With(Supplies.kUsualRaceFields,
				"_eventGateTrigger")),
			new Supply(null, typeof(STR_Manager), Supplies.With(Supplies.kUsualRaceFields,
				"_eventGateTrigger")),
			new Supply(null, typeof(RMR_Manager), Supplies.With(Supplies.kUsualRaceFields,
				"_eventGateTrigger")),
			new Supply(null, typeof(KCR_Manager), Supplies.With(Supplies.kUsualRaceFields,
				"_eventGateTrigger")),
			new Supply(null, typeof(DDR_Manager), Supplies.kUsualRaceFields),
			new Supply(null, typeof(SWR_Manager), Supplies.kUsualRaceFields),
		};
	}
}
