// The Resources and scene fields of the boss race scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kBossResources =
		{
			new Supply("Prefabs/Managers/RaceGumManager", typeof(Race.GumManager),
				"_canvas", "_canvasGroup", "_prefab._animator", "_prefab._poppable", "_prefab._preset", "_uiPrefab", "_uiRoot", "_preset"),
		};

		private static readonly string[] kDriverFields =
		{
			"_animator", "_poseController", "_crashControllerObject+Rigidbody2D+BoxCollider2D", "_snowface", "_speaker", "_rigidBody", "_collider:BoxCollider2D",
			"_flyoutConfig", "_slideAudio",
		};

		// The fields of BaseRaceManager that every boss scene sets (the lists are read in this file's textual order).
		private static readonly string[] kBossManagerFields =
		{
			"_zoneManager:RaceZoneManager",
			"_rootCanvasGroup",
			"_camera",
			// The scene file has the follower in the camera's effector list, from which the camera's Init takes it; the
			// table fills no lists, so the field the camera keeps it in is set.
			"_camera._follower",
			"_camera._anchors",
			"_cameraParallax",
			"_eclipse",
			"_uiController",
			"_raceCounters._canvasGroup",
			"_worldBuilder._obstacleGenerator",
			"_worldBuilder._surfaceGenerator:SWR_GroundSurfaceGenerator._pathGenerator:SimplePathGenerator._proceduralGeneratorPrototype:SimpleSlopeSegmentGenerator",
			"_worldBuilder._surfaceGenerator._spawnParent",
			"_worldBuilder._surfaceGenerator._plankPrefab._sprite",
			"_worldBuilder._surfaceGenerator._plankPrefab._rainGlow._rainGlowSprite",
			"_worldBuilder._surfaceGenerator._plankPrefab._preset",
			"_worldBuilder._surfacePathGenerator=_worldBuilder._surfaceGenerator._pathGenerator",
			"_worldBuilder._mushroomGenerator:DummyMushroomGenerator",
			"_worldBuilder._powerupGenerator:UsualPowerupGenerator",
			"_vehicleLoader:UsualVehicleLoader",
			"_failController",
			"_switcher._config:RaceSceneSwitcherConfig._eclipsePreset",
			"_switcher._eclipse",
			"_weatherController",
			"_reactionController._dialoguePlayer",
			"_reactionController._poseDispatcher",
			"_projectileRoot",
			"_speechBubbleRoot",
			"_overlayCanvas",
			"_dialoguePlayer",
			"_modificatorGenerator:UsualModificatorGenerator",
			"_modificatorStash:UsualModificatorStash",
			"_modificatorGenerator._stash=_modificatorStash",
			"_vehicleLoader._effects._defaultGroup._groundBrakeParticles",
			"_vehicleLoader._effects._defaultGroup._groundJumpParticles",
			"_vehicleLoader._effects._defaultGroup._groundRideParticles",
			"_vehicleLoader._follower=_camera._follower",
			"_vehicleLoader._driverLoader._slideParticlesPrefab",
			"_vehicleLoader._coopHandler",
		};

		// The loader's vehicle prefab (in its container; the fields its Init reads) and drivers with their speech bubbles.
		private static readonly string[] kBossRaceFields = Supplies.Join(Supplies.kBossManagerFields,
			Supplies.Under("_vehicleLoader._vehicleContainer._vehicles._list:WheelVehicleController[1].",
				"_config", "_audioPreset", "_engineLoopSource", "_engineStartSource", "_bodyTrigger", "_animator", "_bodyRigidbody",
				"_sidecar:WheelSidecarController", "_hornController",
				"_modificatorController+ModificatorHolderDispatcher._persistentModificators:StormshieldModificator[1]",
				"_bodyGroundReporter", "_backWheelGroundReporter", "_frontWheelGroundReporter", "_backSurfaceProbe", "_frontSurfaceProbe",
				"_rideParticlesPlaceholder", "_backWheelBrakeParticlesPlaceholder", "_frontWheelBrakeParticlesPlaceholder",
				"_slideAudioController._audio", "_seats[2]._placeholder", "_seats[2]._rigidbody", "_seats[2]._joint"),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._chuDriverPrefab.", Supplies.kDriverFields),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._chuDriverPrefab.", "_animationController", "_walk", "_chameleonPivot"),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._broDriverPrefab.", Supplies.kDriverFields),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._broDriverPrefab.", "_stepsPlayer:RandomAudioClipPlayer", "_walkAwayController._animator", "_walkAwayController._walkManager+RaceWalkWorker", "_gumPoint"),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._", "chuSpeechBubbleHolderPrefab._speechBubble:SimpleTextSpeechBubble",
				"chuSpeechBubbleHolderPrefab._positioner:SideSpeechBubblePositioner", "broSpeechBubbleHolderPrefab._speechBubble:SimpleTextSpeechBubble",
				"broSpeechBubbleHolderPrefab._positioner:SideSpeechBubblePositioner"));

		private static readonly Supply[] kBossScenes =
		{
			new Supply(null, typeof(NFB_Manager), Supplies.With(Supplies.kBossRaceFields,
				"_markerGenerator",
				"_chuchunya",
				"_winController._finishBushLink",
				"_winController._completeAchievement")),
			new Supply(null, typeof(WFB_Manager), Supplies.With(Supplies.kBossRaceFields,
				"_crowNormal._animator",
				"_markerGenerator",
				"_crowDialogue",
				"_ostController._ost",
				"_crowBoss._animator",
				"_winController._finishBushLink",
				"_winController._completeAchievement")),
			new Supply(null, typeof(GFB_Manager), Supplies.With(Supplies.kBossRaceFields,
				"_boss._appearPoint",
				"_boss._hitWave._prefab._wave",
				"_boss._hitWave._prefab._particles",
				"_boss._hitWave._prefab._renderer",
				"_boss._hitWave._prefab._sprites",
				"_boss._hitWave._root",
				"_boss._hitWave._shakerPreset",
				"_vehicleDriversRoot",
				"_boss._cameraController._cameraFollowPoint",
				"_boss._audioController._mixer",
				"_boss._machine._mainBody",
				"_boss._machine._backSurfaceProbe",
				"_boss._machine._frontSurfaceProbe",
				"_boss._hitWave._damager._collider:BoxCollider2D",
				"_boss._damagers._dipperDamager._collider:BoxCollider2D",
				"_boss._damagers._hitWaveDamager._collider:BoxCollider2D",
				"_physicsSettings",
				"_introStageController",
				"_boss._damagers",
				"_boss._machine",
				"_winController._finishBushLink",
				"_winController._completeAchievement")),
			new Supply(null, typeof(KCB_Manager), Supplies.With(Supplies.kBossRaceFields,
				"_boss._crawlTongue._dynamicPointsRoot",
				"_boss._crawlTongue._blendedPointsRoot",
				"_boss._crawlTongue._spline",
				"_boss._crawlTongue._animatedPointsRoot",
				"_boss._pierceTongue._animator",
				"_boss._spankTongue._animator",
				"_boss._crawlTongue._animator",
				"_markerGenerator",
				"_ostController._ost",
				"_boss._pierceTongue._damager._collider:BoxCollider2D",
				"_boss._spankTongue._damager._collider:BoxCollider2D",
				"_boss._crawlTongue._damager._collider:BoxCollider2D",
				"_boss._animator",
				"_boss._pierceTongue",
				"_boss._spankTongue",
				"_boss._crawlTongue",
				"_winController._finishBushLink",
				"_winController._completeAchievement")),
			// The scene's modificator and obstacle generators are the boss's own kinds (its wake and the eye boss cast them), set
			// before the common fields.
			new Supply(null, typeof(RMB_Manager), Supplies.With(Supplies.With(new[] { "_modificatorGenerator:RMB_ModificatorGenerator", "_worldBuilder._obstacleGenerator:RMB_ObstacleGenerator" }, Supplies.kBossRaceFields),
				"_boss._beamController._iris",
				"_boss._beamController._marker",
				"_boss._beamController._damager._rigidbody",
				"_boss._beamController._shock",
				"_boss._beamController._vehicleMaterialController",
				"_ostController._loop",
				"_ostController._main",
				"_witchdoctor._animator",
				"_birdsFlock",
				"_boss._beamController._animator",
				"_boss._stonesController",
				"_boss._spawningBoxController",
				"_boss",
				"_winController._finishBushLink",
				"_winController._completeAchievement")),
			new Supply(null, typeof(ALDAREX_Manager), Supplies.With(Supplies.kBossRaceFields,
				"_commonData.crow",
				"_commonData.groundSharedData",
				"_introStage",
				"_usualStage",
				"_winController._finishBushLink",
				"_winController._completeAchievement")),
			new Supply(null, typeof(DDB.DDB_Manager), Supplies.With(Supplies.kBossRaceFields,
				"_ostController._raceMixer",
				"_winController._finishBushLink",
				"_winController._completeAchievement",
				"_markerGenerator",
				"_ostController._loop",
				"_ostController._end",
				"_crow._animator",
				"_crow._damageAudio",
				"_clash._animator",
				"_clash._crowWeapon._animator",
				"_clash._crowWeapon._ray",
				"_clash._crowWeapon._glow",
				"_clash._mountainWeapon._animator",
				"_clash._mountainWeapon._ray",
				"_clash._mountainWeapon._glow",
				"_clash._crow=_crow",
				"_clash._mountain._animator",
				"_clash._mountain._damageAudio",
				"_clash._spikeController._damager._collider:BoxCollider2D",
				"_clash._spikeController._spawnRoot",
				"_clash._spikeController._prefab._sprite",
				"_clash._spikeController._prefab._preset",
				"_clash._spikeController._particles",
				"_clash._flashController._damager._collider:BoxCollider2D",
				"_clash._flashController._cameraFloater",
				"_clash._flashController._cameraShaker",
				"_clash._flashController._shakerPreset",
				"_clash._flashController._sharedData",
				"_clash._flashController._coverRoot",
				"_clash._flashController._coverProxyPrefab._preset._prefab._sprite",
				"_clash._flashController._coverProxyPrefab._preset._prefab._sortingGroup",
				"_clash._flashController._mountain=_clash._mountain",
				"_clash._flashController._rays",
				"_clash._flashController._audio")),
			new Supply(null, typeof(STB_Manager), Supplies.With(Supplies.kBossRaceFields,
				"_markerGenerator",
				"_winController._finishBushLink",
				"_winController._completeAchievement",
				"_boss._animator",
				"_boss._vortexParticles",
				"_boss._strokesParticles",
				"_boss._shade._shade",
				"_boss._cameraController._cameraFollowPoint",
				"_boss._points",
				"_boss._attackController._rubbish",
				"_boss._attackController._sucker._trigger._trigger:BoxCollider2D",
				"_boss._attackController._sucker._damager._collider:BoxCollider2D",
				"_boss._attackController._sucker._animator",
				"_boss._attackController._sucker._glitch._cameraGameObject",
				"_boss._attackController._sucker._glitch._animator",
				"_boss._attackController._sucker._holdStartPoint",
				"_boss._attackController._sucker._liftEndGoodPoint",
				"_boss._attackController._sucker._liftEndBadPoint",
				"_boss._attackController._chaser._glitch._cameraGameObject",
				"_boss._attackController._chaser._glitch._animator",
				"_boss._attackController._chaser._damager._collider:BoxCollider2D")),
		};

		private static string[] Join(params string[][] lists)
		{
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(lists, list => list));
		}

		private static string[] Under(string prefix, params string[] paths)
		{
			return System.Array.ConvertAll(paths, path => prefix + path);
		}

		private static string[] With(string[] common, params string[] own)
		{
			string[] all = new string[common.Length + own.Length];
			common.CopyTo(all, 0);
			own.CopyTo(all, common.Length);
			return all;
		}
	}
}
