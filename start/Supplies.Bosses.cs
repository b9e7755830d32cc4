// The Resources and scene fields of the boss race scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kBossResources =
		{
			// The co-op gum manager with its gum's sounds and use achievement (its key a placeholder).
			new Supply("Prefabs/Managers/RaceGumManager", typeof(Race.GumManager),
				"_canvas", "_canvasGroup", "_prefab._animator", "_prefab._poppable", "_prefab._preset", "_uiPrefab+CanvasGroup", "_uiPrefab._preset", "_uiRoot", "_preset",
				"_tip:SingleImageTip+Image", "_tip._tipContainer",
				"_prefab._idleAudio", "_prefab._equipAudio", "_prefab._loseAudio", "_prefab._useAch._key#Gum"),
		};

		// The fields of BaseRaceManager that every boss scene sets (the lists are read in this file's textual order).
		private static readonly string[] kBossManagerFields =
		{
			// The scene's inactive holder of the prefabs its generators copy.
			"/Prefabs:Transform",
			"/Prefabs:Transform.gameObject.SetActive#False",
			"_zoneManager:RaceZoneManager+RaceMainZone",
			"_rootCanvasGroup",
			"_camera",
			// The follower, in the camera's effector list (the camera applies it each frame).
			"_camera._follower",
			"_camera._lateEffectors.0=_camera._follower",
			"_camera._lateEffectors.1:WunderCameraShaker",
			"_camera._anchors",
			"_camera._guide",
			"_camera._encloser",
			"_camera._slave._camera",
			"_cameraParallax",
			"_eclipse",
			"_uiController",
			"_raceCounters._canvasGroup",
			"_worldBuilder._obstacleGenerator",
			"_worldBuilder._surfaceGenerator:SWR_GroundSurfaceGenerator._pathGenerator:SimplePathGenerator._proceduralGeneratorPrototype:SimpleSlopeSegmentGenerator",
			"_worldBuilder._surfaceGenerator._spawnParent",
			"_worldBuilder._surfaceGenerator._plankPrefab@/Prefabs:Transform",
			// Each plank's ground collider, as the usual races' (the markers are placed on it, a thrown rider lands on it).
			"_worldBuilder._surfaceGenerator._plankPrefab._collider+UsualSurface",
			"_worldBuilder._surfaceGenerator._plankPrefab._collider.gameObject.tag#Surface",
			"_worldBuilder._surfaceGenerator._plankPrefab._collider.gameObject.layer#14",
			"_worldBuilder._surfaceGenerator._plankPrefab._sprite",
			"_worldBuilder._surfaceGenerator._plankPrefab._rainGlow._rainGlowSprite",
			"_worldBuilder._surfaceGenerator._plankPrefab._preset",
			"_worldBuilder._surfacePathGenerator=_worldBuilder._surfaceGenerator._pathGenerator",
			"_worldBuilder._mushroomGenerator:DummyMushroomGenerator",
			"_worldBuilder._powerupGenerator:UsualPowerupGenerator",
			"_vehicleLoader:UsualVehicleLoader",
			"_failController",
			"_switcher._config:RaceSceneSwitcherConfig._eclipsePreset",
			"_switcher._eclipse=_eclipse",
			"_weatherController._camera=_camera",
			"_weatherController._root",
			"_weatherController._container._configs._list[1]._prefabs:Cloudy[1]",
			"_reactionController._dialoguePlayer=_dialoguePlayer",
			"_reactionController._poseDispatcher",
			"_projectileRoot",
			"_speechBubbleRoot+Canvas",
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

		// What else every boss race's scene holds for its start (at the end of kBossRaceFields): the race's zone and backpack,
		// the vehicle's second seat for the second player, its slide audio on its body's reporter.
		private static readonly string[] kBossStartFields = Supplies.Join(Supplies.RaceZoneAndBackpack(), new[]
		{
			"_vehicleLoader:UsualVehicleLoader._vehicleContainer._vehicles._list:WheelVehicleController[1]._seats[2]",
			"_vehicleLoader._vehicleContainer._vehicles._list.0._seats.1._name#Bro",
			"_vehicleLoader._vehicleContainer._vehicles._list.0._bodyRigidbody=_vehicleLoader._vehicleContainer._vehicles._list.0.Rigidbody2D",
			"_vehicleLoader._vehicleContainer._vehicles._list.0._slideAudioController._reporter=_vehicleLoader._vehicleContainer._vehicles._list.0._bodyGroundReporter",
			"_vehicleLoader._vehicleContainer._vehicles._list.0._slideAudioController._vehicle=_vehicleLoader._vehicleContainer._vehicles._list.0",
			// The body's trigger collider, tagged as the damagers and markers look for it.
			"_vehicleLoader._vehicleContainer._vehicles._list.0._bodyTrigger+Rigidbody2D+BoxCollider2D",
			"_vehicleLoader._vehicleContainer._vehicles._list.0._bodyTrigger.tag#VehicleBody",
			// The car's obstacle pass trigger, which the obstacles' pass triggers meet (a child of the car: the trigger tags its
			// own GameObject).
			"/PassTrigger0:VehicleObstaclePassTrigger+BoxCollider2D@_vehicleLoader._vehicleContainer._vehicles._list.0",
			"/PassTrigger0:VehicleObstaclePassTrigger.BoxCollider2D.isTrigger#True@_vehicleLoader._vehicleContainer._vehicles._list.0",
			"/PassTrigger0:VehicleObstaclePassTrigger._vehicle=_vehicleLoader._vehicleContainer._vehicles._list.0@_vehicleLoader._vehicleContainer._vehicles._list.0",
			// The ground is laid ahead of the camera.
			"_worldBuilder._momentOffset#12",
		});

		// The distance markers of a boss race: a generator among the world's other persistent generators (set before the
		// scene's own field names it), three markers counted down from 60 units (the reverse generators) or on from 0, each
		// a trigger the vehicle body drives or jumps through (10 high, a placeholder); the last one wins.
		private static string[] Markers(string type, string field)
		{
			string generator = "_worldBuilder._otherPersistentGenerators.0";
			string[] paths =
			{
				"_worldBuilder._otherPersistentGenerators:" + type + "[1]",
				"._targetDistance#60",
				"._configs._list[3]._marker:SimpleDistanceMarker+BoxCollider2D@/Prefabs:Transform",
				"._configs._list[3]._marker._preset",
				"._configs._list[3]._marker.BoxCollider2D.isTrigger#True",
				"._configs._list[3]._marker.tag#DistanceMarker",
				"._configs._list.0._distance#60",
				"._configs._list.1._distance#30",
				"._configs._list.2._distance#0",
				"._configs._list[3]._marker.BoxCollider2D.size#1,10",
			};
			if (type != "ReverseDistanceMarkerGenerator")
			{
				paths[1] = "._startMoment#0";
				paths[6] = "._configs._list.0._distance#0";
				paths[8] = "._configs._list.2._distance#60";
			}
			for (int i = 1; i < paths.Length; i++)
			{
				paths[i] = generator + paths[i];
			}
			return field == null ? paths : Supplies.Join(paths, new[] { field + "=" + generator });
		}

		// The loader's vehicle prefab (in its container; the fields its Init reads; its damage states) and drivers with their speech bubbles.
		private static readonly string[] kBossRaceFields = Supplies.Join(Supplies.kBossManagerFields,
			Supplies.Under("_vehicleLoader._vehicleContainer._vehicles._list:WheelVehicleController[1]", Supplies.VehicleFields()),
			Supplies.Under("_vehicleLoader._vehicleContainer._vehicles._list.0", Supplies.DamageClips()),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._chuDriverPrefab", Supplies.RiderFields()),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._chuDriverPrefab.", "_animationController", "_walk", "_chameleonPivot"),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._broDriverPrefab", Supplies.RiderFields()),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._broDriverPrefab.", "_stepsPlayer:RandomAudioClipPlayer._source", "_walkAwayController._animator", "_walkAwayController._walkManager+RaceWalkWorker", "_gumPoint"),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._chuSpeechBubbleHolderPrefab", Supplies.BubbleFields()),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._broSpeechBubbleHolderPrefab", Supplies.BubbleFields()),
			Supplies.kBossStartFields,
			// The backpack's power-up slots and the car's power-ups, as in the usual races (one car here): the stash's held tools
			// come into the slots.
			System.Array.FindAll(Supplies.RaceBackpack(), entry => !entry.Contains("._vehicles._list.1.")));


		// The recycler riding behind the camera, which takes the obstacles left behind back to their pool (as in the usual races).
		private static readonly string[] kBossRecycler =
		{
			"/RecyclerMaster:RecyclerMaster+Rigidbody2D+BoxCollider2D@_camera",
			"/RecyclerMaster:RecyclerMaster.Rigidbody2D.bodyType#Kinematic",
			"/RecyclerMaster:RecyclerMaster.BoxCollider2D.isTrigger#True",
			"/RecyclerMaster:RecyclerMaster.transform.localPosition#-12,0,0",
			"/RecyclerMaster:RecyclerMaster.transform.localScale#1,100,1",
		};

		// Each boss scene's switcher goes back to its biome's landing and on to the next biome's (BiomeName's order).
		private static readonly Supply[] kBossScenes =
		{
			// The boss's obstacle generator is its own kind (it casts the attack triggers), set before the common fields; its one
			// config is the attack trigger, cast at every pick (the one attack probability is 1, a placeholder).
			new Supply(null, typeof(NFB_Manager), Supplies.With(Supplies.Join(new[] { "_worldBuilder._obstacleGenerator:NFB_ObstacleGenerator" }, Supplies.kBossRaceFields, Supplies.Markers("ReverseDistanceMarkerGenerator", "_markerGenerator")),
				// The boss's car trigger wakes before the boss (which sets it in its own Awake): it sits on the boss's
				// GameObject ahead of it, its box the first collider there, the boss's body circle after it.
				"/Chuchunya:ChuchunyaController+BoxCollider2D+ChuchunyaVehicleTrigger+Rigidbody2D+CircleCollider2D",
				"_chuchunya=/Chuchunya:ChuchunyaController",
				"_chuchunya._vehicleTrigger=/Chuchunya:ChuchunyaVehicleTrigger",
				"_chuchunya.BoxCollider2D.isTrigger#True",
				"_worldBuilder._obstacleGenerator._controller=_chuchunya",
				"_worldBuilder._obstacleGenerator._markerGenerator=_markerGenerator",
				"_worldBuilder._obstacleGenerator._configsList._list[1]._obstacle:ChuchunyaAttackTrigger+BoxCollider2D@/Prefabs:Transform",
				"_worldBuilder._obstacleGenerator._configsList._list.0._parent",
				"_worldBuilder._obstacleGenerator._configsList._list.0._poolSize#16",
				"_worldBuilder._obstacleGenerator._configsList._list.0._obstacle.BoxCollider2D.isTrigger#True",
				"_worldBuilder._obstacleGenerator._configsList._list.0._obstacle.tag#Damager",
				"_worldBuilder._obstacleGenerator._configsList._list.0._pathGenerator=_worldBuilder._surfacePathGenerator",
				// It keeps up behind the car (its normal top speed above the car's, a placeholder) and lunges at its attack triggers.
				"_chuchunya._normalSpeedRange.max#4",
				"_chuchunya._attackProbabilities[1]",
				"_chuchunya._attackProbabilities.0#1",
				"_switcher._currentBiomeScene#NFL",
				"_switcher._nextBiomeScene#WFL",
				"_chuchunya._body=_chuchunya.Rigidbody2D",
				"_chuchunya._collider=_chuchunya.CircleCollider2D",
				"_chuchunya._animator",
				// Its ground reporter, a trigger as wide as its body: it meets the planks it runs on (its jumps wait for them).
				"_chuchunya._surfaceReporter+CircleCollider2D",
				"_chuchunya._surfaceReporter.CircleCollider2D.isTrigger#True",
				"_chuchunya._visionTrigger+CircleCollider2D",
				// It runs 2 behind the car (a placeholder) and lunges to it in an attack; its claws reach a little past its
				// body (its circle's radius 0.6, placeholders), so only a lunge the car can't outrun hits.
				"_chuchunya._vehicleUnderrun#-2",
				"_chuchunya._damager+CircleCollider2D",
				"_chuchunya._damager.CircleCollider2D.radius#0.6",
				"_chuchunya._damager._collider=_chuchunya._damager.CircleCollider2D",
				"_chuchunya._damager.tag#Damager",
				"_chuchunya._rotationRoot",
				"_chuchunya._positionRoot",
				"_chuchunya._sortingGroup",
				"_chuchunya._revealAudio",
				"_chuchunya._attackAudio",
				"_chuchunya._calmDownAudio",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#NF_Boss")),
			new Supply(null, typeof(WFB_Manager), Supplies.With(Supplies.Join(Supplies.kBossRaceFields, Supplies.Markers("ReverseDistanceMarkerGenerator", "_markerGenerator")),
				"_switcher._currentBiomeScene#WFL",
				"_switcher._nextBiomeScene#GFL",
				"_crowNormal._animator",
				"_crowDialogue",
				"_ostController._ost",
				"_crowBoss._animator",
				// The crow's weapon: its attacks' clips (a second each, placeholders) switch on its collider, which lies on the car
				// (the crow keeps 6, 4 above and ahead of it).
				"/Weapon:CrowIceSpikesDamager+BoxCollider2D@_crowBoss._animator",
				"/Weapon:CrowIceSpikesDamager._collider=/Weapon:CrowIceSpikesDamager.BoxCollider2D",
				"/Weapon:CrowIceSpikesDamager.BoxCollider2D.isTrigger#True",
				"/Weapon:CrowIceSpikesDamager.BoxCollider2D.enabled#False",
				"/Weapon:CrowIceSpikesDamager.tag#Damager",
				"/Weapon:CrowIceSpikesDamager.transform.localPosition#-6,-4,0",
				"_crowBoss._animator.runtimeAnimatorController.animationClips[2]",
				"_crowBoss._animator.runtimeAnimatorController.animationClips.0.name#IceLaser",
				"_crowBoss._animator.runtimeAnimatorController.animationClips.0.enables.0#Weapon/BoxCollider2D",
				"_crowBoss._animator.runtimeAnimatorController.animationClips.1.name#Lightning",
				"_crowBoss._animator.runtimeAnimatorController.animationClips.1.enables.0#Weapon/BoxCollider2D",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#WF_Boss")),
			// GFB's obstacles, which the bear runs into: a totem with its boss trigger, taken back to its pool behind the camera.
			new Supply(null, typeof(GFB_Manager), Supplies.With(Supplies.Join(Supplies.kBossRaceFields, Supplies.Markers("ReverseDistanceMarkerGenerator", "_markerGenerator"),
					Supplies.Obstacles("GFB_TotemObstacle"), Supplies.kBossRecycler,
					// Enough totems for a run to the last marker (a placeholder).
					new[] { "_worldBuilder._obstacleGenerator._configsList._list.0._poolSize#16" },
					Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.0._obstacle._bossTrigger", "+BoxCollider2D", "._trigger=.BoxCollider2D", ".BoxCollider2D.isTrigger#True")),
				"_switcher._currentBiomeScene#GFL",
				"_switcher._nextBiomeScene#STL",
				// A totem of one part, and the car's jumper (as the tutorial's; placeholders) that jumps it.
				"_worldBuilder._obstacleGenerator._configsList._list.0._obstacle._preset.partsCountRange.min#1",
				"_worldBuilder._obstacleGenerator._configsList._list.0._obstacle._preset.partsCountRange.max#1",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._modificatorController._persistentModificators.2._config._velocity#0.9,6",
				// A longer road (120 units, placeholders): the bear drops its dipper and the totems stand before the last marker.
				"_worldBuilder._otherPersistentGenerators.0._targetDistance#120",
				"_worldBuilder._otherPersistentGenerators.0._configs._list.0._distance#120",
				"_worldBuilder._otherPersistentGenerators.0._configs._list.1._distance#60",
				// The sleeping bear of the intro: the car's touch shakes it; its shake's event wakes it, its waking's end
				// hands the intro camera back (clips of one second, placeholders).
				"/SleepingBear:GFB_SleepingBear+Animator",
				"/SleepingBear._animator=/SleepingBear.Animator",
				"/SleepingBear._wakeUpTrigger+BoxCollider2D",
				"/SleepingBear._wakeUpTrigger._trigger=/SleepingBear._wakeUpTrigger.BoxCollider2D",
				"/SleepingBear._wakeUpTrigger._trigger.isTrigger#True",
				"/SleepingBear._cameraController=_introStageController._cameraController",
				"/SleepingBear._animator.runtimeAnimatorController.animationClips[2]",
				"/SleepingBear._animator.runtimeAnimatorController.animationClips.0.name#Shake",
				"/SleepingBear._animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_PictureFall",
				"/SleepingBear._animator.runtimeAnimatorController.animationClips.1.name#WakeUp",
				"/SleepingBear._animator.runtimeAnimatorController.animationClips.1.events.0#AnimEvent_WakeUpEnd",
				"_boss._animator",
				// The machine drives the boss's own body (which carries the dipper and the damagers along the road): it floats at
				// the height it appears at (no wheels; a placeholder), its damagers triggers.
				"_boss+GFB_Machine+Rigidbody2D",
				"_boss._machine=_boss.GFB_Machine",
				"_boss._machine._mainBody=_boss.Rigidbody2D",
				"_boss.Rigidbody2D.gravityScale#0",
				"_boss._machine._animator",
				"_audioController:GFB_AudioContoller._ambience",
				"_audioController._raceMixer",
				"_audioController._calmOstStart",
				"_audioController._calmOstLoop+AudioSource",
				"_audioController._bossOstStart",
				"_audioController._bossOstLoop+AudioSource",
				"_audioController._bossOstEnd",
				"_boss._machine._engineAudio",
				"_boss._machine._hullRoot",
				"_boss._dipper._liftAudio",
				"_mainStageController._bearBoss=_boss",
				// The later runs' reveal line (one, with empty text: a placeholder).
				"_mainStageController._revealDialogues._list._list:Dialogue[1]",
				"_introStageController._cameraController._bearWunderCamera._slave._camera",
				"_introStageController._cameraController._bearWunderCamera._guide",
				"_introStageController._cameraController._bearWunderCamera._encloser",
				"_introStageController._cameraController._bearWunderCamera._anchors",
				"_introStageController._cameraController._mainListener",
				"_introStageController._cameraController._bearListener",
				"_introStageController._segmentGenerator:PredefinedSegmentGenerator._path[1]",
				"_introStageController._bearBoss=_boss",
				"_introStageController._introDialogue",
				// The dipper's own animator (clips of a second, placeholders): the lift's end raises it; the drop switches on its
				// damager (on the dipper, where the car is once the machine is close) and its hit wave (sent from the dipper along
				// the ground) while it lasts, and its end lowers it.
				"_boss._dipper+Animator",
				"_boss._dipper._animator=_boss._dipper.Animator",
				"_boss._dipper._animator.runtimeAnimatorController.animationClips[2]",
				"_boss._dipper._animator.runtimeAnimatorController.animationClips.0.name#LiftDipper",
				"_boss._dipper._animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_DipperUp",
				"_boss._dipper._animator.runtimeAnimatorController.animationClips.1.name#DropDipper",
				"_boss._dipper._animator.runtimeAnimatorController.animationClips.1.events.0#AnimEvent_DipperDown",
				"_boss._dipper._animator.runtimeAnimatorController.animationClips.1.enables.0#_dipperDamager/GFB_DipperDamager",
				"_boss._dipper._animator.runtimeAnimatorController.animationClips.1.enables.1#_hitWave/GFB_HitWave",
				"_boss._machine._aimPoint",
				"_boss._cameraController._machine=_boss._machine",
				// Under the dipper, a trigger meeting the car's body.
				"_boss._vehicleDipperTrigger+BoxCollider2D",
				"_boss._vehicleDipperTrigger._trigger=_boss._vehicleDipperTrigger.BoxCollider2D",
				"_boss._vehicleDipperTrigger._trigger.isTrigger#True",
				// The bear's hull, tagged as the obstacles' boss triggers look for it (a totem it meets collapses), and its obstacle
				// hit trigger, which the totem's damager meets: the bear's hit plays its damage sound (one clip, a placeholder).
				"/Hull:BoxCollider2D@_boss",
				"/Hull:BoxCollider2D.isTrigger#True@_boss",
				"/Hull:BoxCollider2D.gameObject.tag#BearBossHitTrigger@_boss",
				"_boss._obstacleHitTrigger+BoxCollider2D",
				"_boss._obstacleHitTrigger._trigger=_boss._obstacleHitTrigger.BoxCollider2D",
				"_boss._obstacleHitTrigger._trigger.isTrigger#True",
				"_boss._damageAudio:RandomAudioClipPlayer._source",
				"_boss._damageAudio._container._clips[1]",
				// The bear appears ten units right of the camera's left edge, on the ground laid from the start (from x 0; a
				// placeholder): a later run's bear appears while the camera's left edge is still 8 left of it.
				"_boss._appearPoint.localPosition#-10,0,0",
				// The hit wave's pieces (each shows one sprite, a placeholder, and meanwhile switches the wave's damager on where it is).
				"_boss._hitWave@_boss._dipper",
				"_boss._hitWave._prefab._wave",
				"_boss._hitWave._prefab._particles",
				"_boss._hitWave._prefab._renderer",
				"_boss._hitWave._prefab._sprites._sprites[1]",
				"_boss._hitWave._root",
				"_boss._hitWave._shakerPreset",
				"_vehicleDriversRoot",
				"_boss._cameraController._cameraFollowPoint",
				"_boss._audioController._mixer",
				// The machine drives on from its start (the scene sets it moving), pushed at its body's centre.
				"_boss._machine._isMoving#True",
				"_boss._machine._forcePoint",
				"_boss._machine._backSurfaceProbe.localPosition#-1,0,0",
				"_boss._machine._frontSurfaceProbe.localPosition#1,0,0",
				// Its aim point (its centre) waits 2 units behind the car, comes up onto it to drop the dipper and leaves 20
				// behind, at up to one and a half times the car's normal speed (placeholders).
				"_boss._machine._offsets.distant#-2",
				"_boss._machine._offsets.offscreen#-20",
				"_boss._machine._normalSpeedData.normalFactor#1.5",
				"_boss._hitWave._damager+BoxCollider2D",
				"_boss._hitWave._damager._collider=_boss._hitWave._damager.BoxCollider2D",
				"_boss._hitWave._damager.tag#Damager",
				"_boss._hitWave._damager.BoxCollider2D.isTrigger#True",
				// The dipper's damager, off until its drop; the dipper's miss watch takes it and the hit wave, whose damager is the
				// damagers' one.
				"_boss._damagers._dipperDamager+BoxCollider2D@_boss._dipper",
				"_boss._damagers._dipperDamager._collider=_boss._damagers._dipperDamager.BoxCollider2D",
				"_boss._damagers._dipperDamager.tag#Damager",
				"_boss._damagers._dipperDamager.BoxCollider2D.isTrigger#True",
				"_boss._damagers._dipperDamager.enabled#False",
				"_boss._damagers._dipperDamager.BoxCollider2D.enabled#False",
				"_boss._dipper._missDetector._dipperDamager=_boss._damagers._dipperDamager",
				"_boss._dipper._missDetector._hitWave=_boss._hitWave",
				"_boss._damagers._hitWaveDamager=_boss._hitWave._damager",
				"_physicsSettings",
				"_boss._damagers",
				"_boss._machine",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#GF_Boss")),
			new Supply(null, typeof(KCB_Manager), Supplies.With(Supplies.Join(Supplies.kBossRaceFields, Supplies.Markers("ReverseDistanceMarkerGenerator", "_markerGenerator")),
				"_switcher._currentBiomeScene#KCL",
				"_switcher._nextBiomeScene#DDL",
				// A longer road (120 units, placeholders): the giant, come up from behind the view, reaches its place beside the
				// car and attacks before the last marker.
				"_worldBuilder._otherPersistentGenerators.0._targetDistance#120",
				"_worldBuilder._otherPersistentGenerators.0._configs._list.0._distance#120",
				"_worldBuilder._otherPersistentGenerators.0._configs._list.1._distance#60",
				// The attack triggers along the road (each kind of tongue, a placeholder spacing) and the giant's shown tongue:
				// the state its bool enters, whose behaviour reports it.
				// The second config's triggers are the spank's, as likely as the pierce's.
				"_worldBuilder._obstacleGenerator._configsList._list[2]._obstacle:GiantBossAttackTrigger+BoxCollider2D@/Prefabs:Transform",
				"_worldBuilder._obstacleGenerator._configsList._list.0._obstacle._trigger=_worldBuilder._obstacleGenerator._configsList._list.0._obstacle.BoxCollider2D",
				"_worldBuilder._obstacleGenerator._configsList._list.0._obstacle._trigger.isTrigger#True",
				"_worldBuilder._obstacleGenerator._configsList._list.0._pathGenerator=_worldBuilder._surfacePathGenerator",
				"_worldBuilder._obstacleGenerator._configsList._list.0._parent",
				"_worldBuilder._obstacleGenerator._configsList._list.0._poolSize#16",
				"_worldBuilder._obstacleGenerator._configsList._list.1._obstacle:GiantBossAttackTrigger+BoxCollider2D@/Prefabs:Transform",
				"_worldBuilder._obstacleGenerator._configsList._list.1._obstacle._type#Spank",
				"_worldBuilder._obstacleGenerator._configsList._list.1._obstacle._trigger=_worldBuilder._obstacleGenerator._configsList._list.1._obstacle.BoxCollider2D",
				"_worldBuilder._obstacleGenerator._configsList._list.1._obstacle._trigger.isTrigger#True",
				"_worldBuilder._obstacleGenerator._configsList._list.1._pathGenerator=_worldBuilder._surfacePathGenerator",
				"_worldBuilder._obstacleGenerator._configsList._list.1._parent",
				"_worldBuilder._obstacleGenerator._configsList._list.1._poolSize#16",
				// Revealed ahead of the car (a later run), the giant walks slower than the car until it is back beside it (its
				// approaching speed's least factor, a placeholder: at the class's 1 it keeps its lead and never attacks).
				"_boss._approachingSpeedRange.min#0.5",
				"_boss._animator.runtimeAnimatorController.animationClips[1]",
				"_boss._animator.runtimeAnimatorController.animationClips.0.name#IsTongueShown",
				"_boss._animator.runtimeAnimatorController.animationClips.0.behaviours.0:EnterExitStateAnimatorBehaviour._behaviourName#TongueIdle",
				"_firstRevealDialogue_0",
				"_firstRevealDialogue_1",
				"_subsRevealDialogues._list._list:Dialogue[1]",
				// The giant walks on the landscape path beneath the road's.
				"_worldBuilder._surfacePathGenerator._master:SimplePathGenerator._proceduralGeneratorPrototype:SimpleSlopeSegmentGenerator",
				"_boss._crawlTongue._dynamicPointsRoot",
				"_boss._crawlTongue._blendedPointsRoot",
				"_boss._crawlTongue._spline",
				"_boss._crawlTongue._animatedPointsRoot",
				// The piercing tongue's animator on its own object, which stays where the tongue pierces the road ahead of the car
				// (not carried along by the giant): its attack clip's end (a second, a placeholder) hides it. The tongues' damagers
				// are triggers.
				"_boss._pierceTongue@_projectileRoot",
				"_boss._pierceTongue+Animator",
				"_boss._pierceTongue._animator=_boss._pierceTongue.Animator",
				"_boss._pierceTongue._animator.runtimeAnimatorController.animationClips[1]",
				"_boss._pierceTongue._animator.runtimeAnimatorController.animationClips.0.name#Attack",
				"_boss._pierceTongue._animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_OnHide",
				// The spanking tongue's animator (clips of a second, placeholders): its wave, then its spank, whose state's exit (on
				// to its idle) ends the attack.
				"_boss._spankTongue._animator.runtimeAnimatorController.animationClips[3]",
				"_boss._spankTongue._animator.runtimeAnimatorController.animationClips.0.name#Wave",
				"_boss._spankTongue._animator.runtimeAnimatorController.animationClips.1.name#Spank",
				"_boss._spankTongue._animator.runtimeAnimatorController.animationClips.1.behaviours.0:EnterExitStateAnimatorBehaviour",
				"_boss._spankTongue._animator.runtimeAnimatorController.animationClips.1.next#Idle",
				"_boss._spankTongue._animator.runtimeAnimatorController.animationClips.2.name#Idle",
				"_boss._crawlTongue._animator",
				"_ostController._ost",
				"_boss._pierceTongue._damager+BoxCollider2D",
				"_boss._pierceTongue._damager._collider=_boss._pierceTongue._damager.BoxCollider2D",
				"_boss._pierceTongue._damager.tag#Damager",
				"_boss._pierceTongue._damager.BoxCollider2D.isTrigger#True",
				"_boss._spankTongue._damager+BoxCollider2D",
				"_boss._spankTongue._damager._collider=_boss._spankTongue._damager.BoxCollider2D",
				"_boss._spankTongue._damager.tag#Damager",
				"_boss._spankTongue._damager.BoxCollider2D.isTrigger#True",
				// The spank's reach: from the tongue behind the camera's left edge across the view, where the car drives (a placeholder).
				"_boss._spankTongue._damager.BoxCollider2D.size#40,40",
				"_boss._crawlTongue._damager+BoxCollider2D",
				"_boss._crawlTongue._damager._collider=_boss._crawlTongue._damager.BoxCollider2D",
				"_boss._crawlTongue._damager.tag#Damager",
				"_boss._crawlTongue._damager.BoxCollider2D.isTrigger#True",
				"_boss._animator",
				"_boss._pierceTongue",
				"_boss._spankTongue",
				"_boss._crawlTongue",
				// The points of the crawling tongue, under their root.
				"/Point0:Transform@_boss._crawlTongue._animatedPointsRoot",
				"/Point1:Transform@_boss._crawlTongue._animatedPointsRoot",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#KC_Boss")),
			// The scene's modificator and obstacle generators are the boss's own kinds (its wake and the eye boss cast them), set
			// before the common fields.
			new Supply(null, typeof(RMB_Manager), Supplies.Join(Supplies.With(new[]
				{
					"_modificatorGenerator:RMB_ModificatorGenerator",
					"_worldBuilder._obstacleGenerator:RMB_ObstacleGenerator",
				}, Supplies.Join(Supplies.kBossRaceFields, Supplies.Markers("DistanceMarkerGenerator", null))),
				new[]
			{
				"_switcher._currentBiomeScene#RML",
				"_switcher._nextBiomeScene#RMF",
				// A longer road (100 units, placeholders): the intro, which waits for the first salt shot, ends before the last marker.
				"_worldBuilder._otherPersistentGenerators.0._configs._list.1._distance#50",
				"_worldBuilder._otherPersistentGenerators.0._configs._list.2._distance#100",
				// The salt the intro hands out (the backpack's): its shot flies at the eye's salt target.
			}, Supplies.Under("_vehicleLoader._vehicleContainer._vehicles._list.0._modificatorController._persistentModificators." + System.Array.FindIndex(Supplies.CarPowerUps(), p => p[0] == "Salt"),
				"._preset._prefab._trailParticles", "._preset._prefab._explosionParticles", "._preset._prefab._hitAudio", "._preset._prefab._preset"), new[]
			{
				// The intro's dialogues (empty, placeholders), but for the end dialogue's two lines (empty text): its first opens the
				// eye, its second sends the witch doctor away (the scene's actions of its dialogue events).
				"_startDialogue",
				"_instigationDialogues:Dialogue[1]",
				"_dialoguePlayer._eventBindings._list[2]._event:CommonUnnamedDialogueEvent",
				"_dialoguePlayer._eventBindings._list.0._action.AddPersistentListener=Callback_EyeOpen",
				"_dialoguePlayer._eventBindings._list.1._action.AddPersistentListener=Callback_WithdoctorLeave",
				"_endDialogue._phrases._list[2]",
				"_endDialogue._phrases._list.0._event=_dialoguePlayer._eventBindings._list.0._event",
				"_endDialogue._phrases._list.1._event=_dialoguePlayer._eventBindings._list.1._event",
				// The eye rides with the camera; its beam's animator drives the eye: opened, it charges (its marker shown at the
				// charge's end) and shoots, again and again (clips of a second, placeholders). The shot switches the beam's
				// damager on, a trigger reaching down across the view's middle (a placeholder for the beam turned to its target).
				"_boss@_camera",
				"_boss._saltTarget",
				"_boss._beamController+Animator",
				"_boss._animator=_boss._beamController.Animator",
				"_boss._beamController._animator=_boss._beamController.Animator",
				"_boss._stonesController._animator=_boss._beamController.Animator",
				"_boss._animator.runtimeAnimatorController.animationClips[4]",
				"_boss._animator.runtimeAnimatorController.animationClips.0.name#Run",
				// The eye's opening lasts past the intro's end dialogue (8 s, a placeholder), whose silenced input would
				// otherwise leave its first shots unanswerable.
				"_boss._animator.runtimeAnimatorController.animationClips.0.length#8",
				"_boss._animator.runtimeAnimatorController.animationClips.0.next#Charge",
				"_boss._animator.runtimeAnimatorController.animationClips.1.name#Charge",
				"_boss._animator.runtimeAnimatorController.animationClips.1.behaviours.0:EyeBeamChargeAnimatorBehaviour",
				"_boss._animator.runtimeAnimatorController.animationClips.1.events.0#OnMarker",
				"_boss._animator.runtimeAnimatorController.animationClips.1.next#Shot",
				"_boss._animator.runtimeAnimatorController.animationClips.2.name#Shot",
				"_boss._animator.runtimeAnimatorController.animationClips.2.behaviours.0:EyeBeamShotAnimatorBehaviour",
				"_boss._animator.runtimeAnimatorController.animationClips.2.enables.0#_damager/EyeBeamDamager",
				"_boss._animator.runtimeAnimatorController.animationClips.2.next#Charge",
				// A salt shot that hurts the eye shuts it: no beam for a minute (a placeholder), then it charges again. A player
				// who fires the salt the race hands out wins the run.
				"_boss._animator.runtimeAnimatorController.animationClips.3.name#Damage",
				"_boss._animator.runtimeAnimatorController.animationClips.3.length#60",
				"_boss._animator.runtimeAnimatorController.animationClips.3.next#Charge",
				"_boss._spawningBoxController._animator",
				"_boss._spawningBoxController._iris",
				"_boss._spawningBoxController._spawnPoint",
				"_boss._spawningBoxController._spawnEndPoint",
				"_boss._spawningBoxController._effectPrefab._animator",
				"_boss._spawningBoxController._effectPrefab._audio:RandomAudioClipPlayer._source",
				"_boss._beamController._iris",
				"_boss._beamController._marker._animator",
				"_boss._beamController._markerTargets.left",
				"_boss._beamController._markerTargets.center",
				"_boss._beamController._markerTargets.right",
				"_boss._beamController._damager+Rigidbody2D+BoxCollider2D",
				"_boss._beamController._damager._rigidbody=_boss._beamController._damager.Rigidbody2D",
				"_boss._beamController._damager._rigidbody.bodyType#Kinematic",
				"_boss._beamController._damager._collider=_boss._beamController._damager.BoxCollider2D",
				"_boss._beamController._damager._collider.isTrigger#True",
				"_boss._beamController._damager._collider.size#2,40",
				"_boss._beamController._damager.tag#Damager",
				"_boss._beamController._damager.enabled#False",
				"_boss._beamController._shock._particles",
				"_boss._beamController._vehicleMaterialController._material",
				"_ostController._loop",
				"_ostController._main",
				"_witchdoctor._animator",
				"_birdsFlock+Animator",
				"_boss",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#RM_Boss" })),
			new Supply(null, typeof(ALDAREX_Manager), Supplies.With(Supplies.Join(Supplies.kBossRaceFields, Supplies.Markers("DistanceMarkerGenerator", null)),
				"_switcher._currentBiomeScene#FBL",
				"_switcher._nextBiomeScene#Outro",
				// A longer road (100 units, placeholders): the crow's beam comes three times before the last marker, but for a car
				// that boosts there.
				"_worldBuilder._otherPersistentGenerators.0._configs._list.1._distance#50",
				"_worldBuilder._otherPersistentGenerators.0._configs._list.2._distance#100",
				"_commonData.crow._root",
				// The crow's attack in its plainest form: the red eye's beam alone (its weight 1, a placeholder). Its clip's state
				// is the ready state the beam waits to leave; its exit-time transition leads back to the crow's idle (a second
				// each, placeholders).
				"_commonData.crow._animator",
				"_commonData.crow._animator.runtimeAnimatorController.animationClips[2]",
				"_commonData.crow._animator.runtimeAnimatorController.animationClips.0.name#AttackRed",
				"_commonData.crow._animator.runtimeAnimatorController.animationClips.0.next#Idle",
				"_commonData.crow._animator.runtimeAnimatorController.animationClips.0.behaviours.0:CrowRedAttackReadyStateAnimatorBehaviour",
				"_commonData.crow._animator.runtimeAnimatorController.animationClips.1.name#Idle",
				"_commonData.crow._eyes[1]._type.value#Red",
				"_commonData.crow._attacks:CrowBeamAttack[1]._headRoot",
				"_commonData.crow._attacks.0._particlesRoot",
				"_commonData.crow._attacks.0._prefab",
				"_commonData.crow._attacks.0._preset",
				"_commonData.crow._attacks.0._shock._particles",
				"_commonData.crow._attacks.0._vehicleMaterialController._material",
				// The beam's damager rides with the camera, a trigger reaching down across the view's middle (a placeholder for the
				// beam turned from the crow's head to the ground), where the car drives.
				"_commonData.crow._attacks.0._damager@_camera",
				"_commonData.crow._attacks.0._damager+BoxCollider2D",
				"_commonData.crow._attacks.0._damager._collider=_commonData.crow._attacks.0._damager.BoxCollider2D",
				"_commonData.crow._attacks.0._damager.BoxCollider2D.isTrigger#True",
				"_commonData.crow._attacks.0._damager.BoxCollider2D.size#2,40",
				"_commonData.crow._attacks.0._damager.tag#Damager",
				"_commonData.audioController._swampAmbience",
				"_commonData.audioController._swampLoop+AudioSource",
				"_commonData.groundSharedData",
				// What a later run's usual stage starts at once: the beach's camera bounds and the sky's lightning (its material
				// on its renderer, the preset's flashes as they come).
				"_commonData.beachCameraBounds",
				"_commonData.lightning+SpriteRenderer",
				"_commonData.lightning.SpriteRenderer.sharedMaterial",
				"_commonData.lightning._preset",
				// The stages lay the ground on the world's surface path.
				"_introStage._groundPathGenerator=_worldBuilder._surfacePathGenerator",
				"_introStage._zeroSurfaceGenerator:SimpleSlopeSegmentGenerator",
				"_introStage._ashGroundGenerator:SWR_GroundSurfaceGenerator",
				"_introStage._oceanSprite",
				"_introStage._beachStopPoint",
				"_introStage._skyMaterial",
				// The intro's timeline in its plainest form: the boss music at 1 s, the crow revealed at 2 s, its dialogue at 3 s
				// (which gives the race back); placeholders.
				"_introStage._delayedEvents._list[3]",
				"_introStage._delayedEvents._list.0.eventName#RunBossAudio",
				"_introStage._delayedEvents._list.0.delay#1",
				"_introStage._delayedEvents._list.1.eventName#RevealCrow",
				"_introStage._delayedEvents._list.1.delay#2",
				"_introStage._delayedEvents._list.2.eventName#PlayCrowRevealDialogue",
				"_introStage._delayedEvents._list.2.delay#3",
				"_introStage._crowRevealDialogue:Dialogue",
				"_commonData.audioController._bossStart+AudioSource",
				"_commonData.audioController._bossLoop+AudioSource",
				"_commonData.audioController._bossAmbience",
				"_usualStage._groundPathGenerator=_worldBuilder._surfacePathGenerator",
				"_usualStage._ashSurfaceGenerator:SimpleSlopeSegmentGenerator",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#FB_Boss")),
			// The clash's attacks are scheduled by the attack generator beside the markers' (every 25 units, a placeholder: the
			// intro's run meets the three hits that crash the car, the usual 60-unit run two before its last marker).
			new Supply(null, typeof(DDB.DDB_Manager), Supplies.With(Supplies.Join(Supplies.kBossRaceFields,
					new[] { "_worldBuilder._otherPersistentGenerators:DDB_AttackGenerator[2]", "_worldBuilder._otherPersistentGenerators.0:ReverseDistanceMarkerGenerator" },
					Supplies.Markers("ReverseDistanceMarkerGenerator", "_markerGenerator")),
				"_worldBuilder._otherPersistentGenerators.1._clashController=_clash",
				"_worldBuilder._otherPersistentGenerators.1._period.min#25",
				"_worldBuilder._otherPersistentGenerators.1._period.max#25",
				"_switcher._currentBiomeScene#DDL",
				"_switcher._nextBiomeScene#SWL",
				"_ostController._raceMixer",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#DD_Boss",
				"_ostController._loop",
				"_ostController._end",
				"_crow._animator",
				"_crow._damageAudio",
				"_crow._innerRoot",
				// The crow rises from beneath to its start point, flies between the left and right points, and away to the end point.
				"_crow.transform.localPosition#0,-2,0",
				"_crow._startPoint",
				"_crow._leftPoints[1]",
				"_crow._leftPoints.0.localPosition#-2,1,0",
				"_crow._rightPoints[1]",
				"_crow._rightPoints.0.localPosition#2,1,0",
				"_crow._endPoint.localPosition#6,6,0",
				"_introDialogue0",
				"_introDialogue1",
				"_usualDialogues._list._list:Dialogue[1]",
				"_winController._crow=_crow",
				"_winController._clashController=_clash",
				"_winController._switcherConfig:RaceSceneSwitcherConfig._eclipsePreset",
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
				// The spikes rise from its centre out to both edges of the view: it rides with the camera.
				"_clash._spikeController@_camera",
				// Enough spikes for the start's view (about 90 columns 0.2 apart) and those rising ahead during a run: a placeholder.
				"_clash._spikeController._poolSize#256",
				"_clash._spikeController._damager+BoxCollider2D",
				"_clash._spikeController._damager._collider=_clash._spikeController._damager.BoxCollider2D",
				"_clash._spikeController._damager.tag#Damager",
				"_clash._spikeController._spawnRoot",
				"_clash._spikeController._prefab._sprite",
				"_clash._spikeController._prefab._preset",
				"_clash._spikeController._particles._audio",
				"_clash._spikeController._particles._particles",
				"_clash._spikeController._particles._shakePreset",
				"_clash._flashController._damager+BoxCollider2D",
				"_clash._flashController._damager._collider=_clash._flashController._damager.BoxCollider2D",
				"_clash._flashController._damager.tag#Damager",
				"_clash._flashController._cameraFloater",
				"_clash._flashController._cameraShaker",
				"_clash._flashController._shakerPreset",
				"_clash._flashController._sharedData",
				"_clash._flashController._coverRoot",
				"_clash._flashController._coverProxyPrefab._preset._prefab._sprite",
				"_clash._flashController._coverProxyPrefab._preset._stoneSprites[1]",
				"_clash._flashController._coverProxyPrefab._preset._prefab._sortingGroup",
				"_clash._flashController._mountain=_clash._mountain",
				"_clash._flashController._rays._material",
				"_clash._flashController._audio",
				"_winController._flashController=_clash._flashController",
				// Chu's look back at the clash's end, an aspect of the race's reactions.
				"_winController._reactionAspect",
				"_reactionController._aspects.0.aspect=_winController._reactionAspect")),
			// STB's obstacles, which the tornado smashes: a totem and a mole (its damager the tornado's kind), each with its boss
			// trigger, taken back to their pool behind the camera.
			// Its stash and generator are the boss's own kinds (the generator hands out the stormshield the suction asks for).
			new Supply(null, typeof(STB_Manager), Supplies.With(Supplies.Join(new[] { "_modificatorGenerator:STB_ModificatorGenerator", "_modificatorStash:STB_ModificatorStash" }, Supplies.kBossRaceFields, Supplies.Markers("ReverseDistanceMarkerGenerator", "_markerGenerator"),
					System.Array.ConvertAll(Supplies.Obstacles("STB_TotemObstacle", "MoleObstacle"), path => path.Replace("._list.1._obstacle._damager+", "._list.1._obstacle._damager:STB_MoleDamager+")), Supplies.kBossRecycler,
					// Enough of each for a run to the last marker (a placeholder).
					new[] { "_worldBuilder._obstacleGenerator._configsList._list.0._poolSize#16", "_worldBuilder._obstacleGenerator._configsList._list.1._poolSize#16" },
					// A mole starts its run as the car comes within 10 (its trigger's reach, a placeholder): it surfaces beyond the
					// tornado's hit trigger, which then knocks it down ahead of the car.
					new[] { "_worldBuilder._obstacleGenerator._configsList._list.1._obstacle.BoxCollider2D.size#20,1" },
					Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.0._obstacle._bossTrigger", "+BoxCollider2D", "._trigger=.BoxCollider2D", ".BoxCollider2D.isTrigger#True"),
					Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle._damager._bossTrigger", "+BoxCollider2D", "._trigger=.BoxCollider2D", ".BoxCollider2D.isTrigger#True")),
				"_switcher._currentBiomeScene#STL",
				"_switcher._nextBiomeScene#RML",
				// A longer road (200 units, placeholders): the tornado, revealed behind the view's left edge, comes up to its
				// distant point and attacks (three times) before the last marker.
				"_worldBuilder._otherPersistentGenerators.0._targetDistance#200",
				"_worldBuilder._otherPersistentGenerators.0._configs._list.0._distance#200",
				"_worldBuilder._otherPersistentGenerators.0._configs._list.1._distance#100",
				"_firstRevealDialogue",
				"_subsRevealDialogues._list._list:Dialogue[1]",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#ST_Boss",
				"_boss._animator",
				"_boss._vortexParticles",
				"_boss._strokesParticles",
				"_boss._shade._shade",
				"_boss._cameraController._cameraFollowPoint",
				// The tornado closes in on its distant point (behind the car) at up to three times the car's speed (placeholders),
				// so that it attacks soon after it shows.
				"_boss._points.distant.movementData.speedUpFactor#3",
				"_boss._points.distant.movementData.limitFactor#3",
				// The tornado's obstacle hit trigger, on a body of its own (the stand-in meets a pair only where one side has one),
				// tagged as the obstacles' boss triggers look for it; it reaches 10 units around the tornado (a placeholder).
				"_boss._hitTrigger+Rigidbody2D+BoxCollider2D",
				"_boss._hitTrigger.Rigidbody2D.bodyType#Kinematic",
				"_boss._hitTrigger.BoxCollider2D.isTrigger#True",
				"_boss._hitTrigger.BoxCollider2D.size#20,20",
				"_boss._hitTrigger.gameObject.tag#TornadoBossHitTrigger",
				"_boss._hitTriggerNormal",
				"_boss._hitTriggerTight",
				// The rubbish attack in its plainest form: one piece, its silhouette swirling in the tornado (between its bottom and
				// top points) and thrown out at its eject point, then dropped ahead of the tornado as an obstacle left on the road, a
				// trigger whose damager hurts the car's body (a rock; one-unit boxes, placeholders).
				// The tornado's attack in its plainest form: the suction alone (the rubbish's and the chase's weights 0,
				// placeholders), which a stormshield in use turns into a miss.
				"_boss._attackController._rubbishProbabilities._normal#0",
				"_boss._attackController._rubbishProbabilities._assisted#0",
				"_boss._attackController._chaserProbabilities._normal#0",
				"_boss._attackController._chaserProbabilities._assisted#0",
				"_boss._attackController._rubbish._silhouetteRoot",
				"_boss._attackController._rubbish._obstacleRoot@_projectileRoot",
				"_boss._attackController._rubbish._bottomPoint",
				"_boss._attackController._rubbish._topPoint.localPosition#0,3,0",
				"_boss._attackController._rubbish._ejectPoint.localPosition#0,5,0",
				"_boss._attackController._rubbish._throwAudioPlayer:RandomAudioClipPlayer._source",
				"_boss._attackController._rubbish._throwAudioPlayer._container",
				"_boss._attackController._rubbish._rubbishPrefabs[1]._probability#1",
				"_boss._attackController._rubbish._rubbishPrefabs.0.silhouette@/Prefabs:Transform",
				"_boss._attackController._rubbish._rubbishPrefabs.0.silhouette._animator",
				"_boss._attackController._rubbish._rubbishPrefabs.0.silhouette._sprite",
				"_boss._attackController._rubbish._rubbishPrefabs.0.silhouette._preset",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle@/Prefabs:Transform",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._animator",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._trigger+BoxCollider2D",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._trigger._trigger=_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._trigger.BoxCollider2D",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._trigger._trigger.isTrigger#True",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._damager+BoxCollider2D",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._damager._trigger=_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._damager.BoxCollider2D",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._damager._trigger.isTrigger#True",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._damager._type#TornadoRock",
				"_boss._attackController._rubbish._rubbishPrefabs.0.obstacle._damager.tag#Damager",
				// The suction's trigger on its own object (its contacts reach it), its reach around the tornado 3 units (a
				// placeholder); the triggers and damagers touch, not push.
				"_boss._attackController._sucker._trigger+BoxCollider2D",
				"_boss._attackController._sucker._trigger._trigger=_boss._attackController._sucker._trigger.BoxCollider2D",
				"_boss._attackController._sucker._trigger._trigger.size#3,3",
				"_boss._attackController._sucker._trigger._trigger.isTrigger#True",
				"_boss._attackController._sucker._damager+BoxCollider2D",
				"_boss._attackController._sucker._damager._collider=_boss._attackController._sucker._damager.BoxCollider2D",
				"_boss._attackController._sucker._damager.tag#Damager",
				"_boss._attackController._sucker._damager.BoxCollider2D.isTrigger#True",
				"_boss._attackController._sucker._animator",
				"_boss._attackController._sucker._glitch._cameraGameObject",
				"_boss._attackController._sucker._glitch._animator",
				"_boss._attackController._sucker._holdStartPoint",
				"_boss._attackController._sucker._liftEndGoodPoint",
				"_boss._attackController._sucker._liftEndBadPoint",
				"_boss._attackController._chaser._glitch._cameraGameObject",
				"_boss._attackController._chaser._glitch._animator",
				"_boss._attackController._chaser._damager+BoxCollider2D",
				"_boss._attackController._chaser._damager._collider=_boss._attackController._chaser._damager.BoxCollider2D",
				"_boss._attackController._chaser._damager.tag#Damager",
				"_boss._attackController._chaser._damager.BoxCollider2D.isTrigger#True")),
			// MIVOTRA: the swamp's boss race with the towed trailer, hitched at the vehicle's trailer point.
			// Its attacks are the swamp's obstacles (SWR's box kind) on the way, taken back to their pool behind the camera as
			// in the usual races.
			// The car's propeller (bought in the shop: it lifts the trailer on its balloons) is among the backpack's power-ups, and
			// its bumper, which breaks the box it meets.
			new Supply(null, typeof(MIVOTRA.MIVOTRA_Manager), Supplies.Join(Supplies.Join(Supplies.kBossRaceFields, Supplies.Markers("ReverseDistanceMarkerGenerator", "_markerGenerator"),
				Supplies.Obstacles("RandomBoxObstacle:_obstacleType#LogBox:_damagerType#LogBox")),
				new[]
			{
				// A box every 15 units (a placeholder: enough on the 60-unit road for the three hits that crash the car).
				"_worldBuilder._obstacleGenerator._periodRange.min#15",
				"_worldBuilder._obstacleGenerator._periodRange.max#15",
				"/RecyclerMaster:RecyclerMaster+Rigidbody2D+BoxCollider2D@_camera",
				"/RecyclerMaster:RecyclerMaster.Rigidbody2D.bodyType#Kinematic",
				"/RecyclerMaster:RecyclerMaster.BoxCollider2D.isTrigger#True",
				"/RecyclerMaster:RecyclerMaster.transform.localPosition#-12,0,0",
				"/RecyclerMaster:RecyclerMaster.transform.localScale#1,100,1",
				"_switcher._currentBiomeScene#SWL",
				"_switcher._nextBiomeScene#FBL",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._trailerPoint",
				"_ostController._raceMixer",
				"_ostController._ambience",
				"_ostController._ostLoop._source",
				"_ostController._ostEnd",
				"_winController._finishBushLink",
				"_winController._completeAchievement._key#SW_Boss",
				"_trailer._preset",
				"_trailer._rope._spline",
				"_trailer._rope._joint",
				"_trailer._rope._begin",
				"_trailer._rope._end",
				// The balloons (shown while the propeller lifts the trailer) held hidden.
				"_trailer._balloons[2]._view.SetActive#False",
				"_trailer._bodyRigidbody",
				"_trailer._connectionJoints:DistanceJoint2D[1]",
				"_trailer._animator",
				"_trailer._backSurfaceProbe",
				"_trailer._frontSurfaceProbe",
				"_trailer._backSpring",
				"_trailer._frontSpring",
				"_trailer._highSuspensionAudio._source",
				"_trailer._lowSuspensionAudio._source",
				"_introEclipsePreset",
				"_introDialogue0",
				"_introDialogue1",
				"_introCameraBounds" })),
		};

		private static string[] Join(params string[][] lists)
		{
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(lists, list => list));
		}

		// The paths under a prefix; a reference "=.x" is to x under the same prefix.
		private static string[] Under(string prefix, params string[] paths)
		{
			return System.Array.ConvertAll(paths, path => prefix + path.Replace("=.", "=" + prefix + "."));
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
