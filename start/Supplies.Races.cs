// The Resources and scene fields of the usual race scenes, in the table syntax of Supplies.cs.
using System;

namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kRaceResources =
		{
			// The quests QuestName names, per biome (the boss's quest as QuestHelper names it; the side quests are those whose
			// obstacles are side quest obstacles). A quest's power-up is the one whose modificator or obstacle names it, or whose
			// holder performs its obstacle (the bat kicks the snowmen); the step counts are placeholders.
			new Supply("ScriptableObjects/QuestPresetContainer", typeof(QuestPresetContainer), Supplies.Join(
				new[] { "_questList._list[9]" },
				Supplies.Quests(0, "NightForest", "NF_Mushrooms:Mushroomer", "NF_RareTrees:Spray", "NF_DeadTrees:Axe", "NF_Saplings:Sapling", "NF_Chuchunia:Boss"),
				Supplies.Quests(1, "WinterForest", "WF_Ashberries", "WF_Sleepers", "WF_Snowmen:Bat", "WF_Hares:Carrot", "WF_Crow:Boss", "WF_Blueberries:Side"),
				Supplies.Quests(2, "GreenForest", "GF_Frogs:Flamethrower", "GF_BearHouses", "GF_Fawns:Carrot", "GF_Hares:Brush", "GF_Bear:Boss"),
				Supplies.Quests(3, "Steppe", "ST_Billboards", "ST_Dew", "ST_Hat", "ST_Pants", "ST_Tornado:Boss"),
				Supplies.Quests(4, "RockyMountains", "RM_Sticks:Scissors", "RM_BlackSlime", "RM_Salt:Salt", "RM_Feathers", "RM_Eye:Boss", "RM_Flowers:Side"),
				Supplies.Quests(5, "KeleCity", "KC_MushroomJuice:Mushroomer", "KC_Spices:Suction", "KC_BeetleSlime", "KC_Guano", "KC_Giant:Boss"),
				Supplies.Quests(6, "DustyDesert", "DD_CactusJuice:Juicer", "DD_Rain", "DD_Battery:Battery", "DD_Promise", "DD_TitansClash:Boss"),
				Supplies.Quests(7, "Swamp", "SW_Gifts:Gift", "SW_Flowers", "SW_Mint", "SW_Girlfriend", "SW_Lovers:Boss"),
				Supplies.Quests(8, "Final", "FB_Crow:Boss"))),
			// The quest manager's profile: no task-complete keys (a completed quest's notification has an empty text).
			new Supply("Profiles/QuestManagerProfile", typeof(QuestManagerProfile)),
		};

		// A biome's row of the quest container: each quest "Name[:Power-up|:Boss|:Side]", three steps to do and its task's key
		// (placeholders).
		private static string[] Quests(int row, string biome, params string[] quests)
		{
			string at = "_questList._list." + row;
			string[] entries = new string[2 + quests.Length * 6];
			entries[0] = at + "._biomeName#" + biome;
			entries[1] = at + "._quests._list[" + quests.Length + "]";
			for (int i = 0; i < quests.Length; i++)
			{
				string[] parts = quests[i].Split(':');
				string tail = parts.Length > 1 ? parts[1] : "";
				string quest = at + "._quests._list." + i;
				entries[2 + i * 6] = quest + "._questName#" + parts[0];
				entries[3 + i * 6] = quest + "._biomeName#" + biome;
				entries[4 + i * 6] = quest + "._requiredStepCount#3";
				entries[5 + i * 6] = quest + "._type#" + (tail == "Boss" || tail == "Side" ? tail : "General");
				entries[6 + i * 6] = quest + "._modName#" + (tail == "Boss" || tail == "Side" || tail == "" ? "None" : tail);
				entries[7 + i * 6] = quest + "._task#Quests_" + parts[0] + "_Task";
			}
			return entries;
		}

		// A car prefab's fields (under the path of the cars in the vehicle container; a method: the boss table reads it too). The
		// car's own GameObject is its body (its rigidbody, set by the tables after these); its crash box is solid, its ground
		// reporters, wheels and body triggers meet the ground and the obstacles; its probes cast down before and behind it.
		private static string[] VehicleFields()
		{
			return new[]
			{
				"._config",
				"._config._hoverHeightAboveSurfaceLimit#0.8",
				"._audioPreset",
				"._engineStartSource",
				"._engineLoopSource",
				"._highSuspensionSource",
				"._lowSuspensionSource",
				"._slideSource",
				"._damageAudioPlayer:RandomAudioClipPlayer._source",
				"._damageAudioPlayer._container",
				"._forcePoint",
				"._bubblePoint",
				"._trailerPoint",
				"._bodyTrigger+Rigidbody2D+BoxCollider2D",
				"._bodyTrigger.gameObject.tag#VehicleBody",
				"._bodyTrigger.BoxCollider2D.isTrigger#True",
				"._specialTriggerHolder",
				"._animator",
				"+Rigidbody2D",
				// More than its sidecar's two bodies, whose mass a co-op race takes off the car's.
				".Rigidbody2D.mass#3",
				"._crashCollider:BoxCollider2D",
				"._crashCollider.transform.localPosition#0,0.5,0",
				"._sidecar:WheelSidecarController._animator",
				"._sidecar._rigidBody",
				"._sidecar._collider:BoxCollider2D",
				"._sidecar._joint",
				"._sidecar._mount",
				"._sidecar._seatRigidBody",
				"._modificatorController",
				"._hornController._audio",
				"._hornController._vehicleCanvasTransform",
				"._hornController._ring",
				"._seats[2]._placeholder",
				"._seats[2]._rigidbody",
				"._seats[2]._joint",
				"._backWheelBrakeParticlesPlaceholder.gameObject.SetActive#False",
				"._frontWheelBrakeParticlesPlaceholder.gameObject.SetActive#False",
				"._rideParticlesPlaceholder",
				"._bodyGroundReporter+BoxCollider2D",
				"._backWheelGroundReporter+BoxCollider2D",
				"._frontWheelGroundReporter+BoxCollider2D",
				"._bodyGroundReporter.BoxCollider2D.isTrigger#True",
				"._backWheelGroundReporter.BoxCollider2D.isTrigger#True",
				"._frontWheelGroundReporter.BoxCollider2D.isTrigger#True",
				"._backWheelTrigger:BoxCollider2D.isTrigger#True",
				"._frontWheelTrigger:BoxCollider2D.isTrigger#True",
				"._backSurfaceProbe.localPosition#-0.5,0,0",
				"._frontSurfaceProbe.localPosition#0.5,0,0",
				"._backSpring",
				"._frontSpring",
				"._slideAudioController._audio",
			};
		}

		// A car's animator, on the car (its clips' events call the car's methods), and its damage states (under the car's path;
		// a method: the boss table reads it too): each damage level's ride loops (the layer starts in the first), a hit leads
		// from each ride to the next, a repair (the tutorial's instant one) leads back, and a hit at the worst damage crashes
		// the car (then the race fails back to its landing), on a layer of its own: once the KeepAlive bool entered its state
		// there, the crash's event keeps the car alive; a hit during the crash leads nowhere. Clips 1 s long, the crash's a
		// quarter (placeholders).
		private static string[] DamageClips()
		{
			string clips = "._animator.runtimeAnimatorController.animationClips";
			return new[]
			{
				"+Animator",
				"._animator=.Animator",
				clips + "[11]",
				clips + ".0.name#RideD0",
				clips + ".0.next#RideD0",
				clips + ".0.isDefault#True",
				clips + ".1.name#RideD1",
				clips + ".1.next#RideD1",
				clips + ".2.name#RideD2",
				clips + ".2.next#RideD2",
				clips + ".3.name#Hit",
				clips + ".3.from#RideD0",
				clips + ".3.next#RideD1",
				clips + ".4.name#Hit",
				clips + ".4.from#RideD1",
				clips + ".4.next#RideD2",
				clips + ".5.name#Hit",
				clips + ".5.from#RideD2",
				clips + ".5.next#Crash",
				clips + ".5.length#0.25",
				clips + ".6.name#Repair",
				clips + ".6.from#RideD1",
				clips + ".6.next#RideD0",
				clips + ".7.name#Repair",
				clips + ".7.from#RideD2",
				clips + ".7.next#RideD1",
				clips + ".8.name#KeepAlive",
				clips + ".8.layer#1",
				clips + ".9.name#Crash",
				clips + ".9.layer#1",
				clips + ".9.length#0",
				clips + ".9.events.0#AnimEvent_Crash",
				clips + ".10.name#Crash",
				clips + ".10.layer#1",
				clips + ".10.from#KeepAlive",
				clips + ".10.length#0",
				clips + ".10.events.0#AnimEvent_Crash_KeepAlive",
			};
		}

		// The race camera's trigger (a box at the view's middle, its size a placeholder) that the quests' scenes' and the gates'
		// stop zones meet (STR and SWR, whose quests' scenes wait for it; GFR's and KCR's gates).
		private static string[] CameraTrigger()
		{
			return new[]
			{
				"/CameraTrigger:WunderCameraTrigger+Rigidbody2D+BoxCollider2D@_camera",
				"/CameraTrigger:WunderCameraTrigger._camera=_camera",
				"/CameraTrigger:WunderCameraTrigger.Rigidbody2D.bodyType#Kinematic",
				"/CameraTrigger:WunderCameraTrigger.BoxCollider2D.isTrigger#True",
			};
		}

		// A rider prefab's fields (under the path of the rider's field in the riders' container; a method: partial files'
		// static fields are set in no set order, and the boss table reads it too).
		private static string[] RiderFields()
		{
			return new[]
			{
				// The rider's body is on its own GameObject (carried by the car while seated, thrown on its own by a crash); its
				// crash object's trigger meets the ground the thrown rider lands on.
				"+Rigidbody2D",
				"._rigidBody=.Rigidbody2D",
				"._crashControllerObject+Rigidbody2D+BoxCollider2D",
				"._crashControllerObject.BoxCollider2D.isTrigger#True",
				"._animator",
				"._speaker",
				"._collider:BoxCollider2D",
				"._collider.gameObject.layer#8",
				"._flyoutConfig",
				"._slideAudio",
				"._poseController",
				"._snowface._animator",
			};
		}

		// A rider's speech bubble prefab, hidden until it is shown.
		private static string[] BubbleFields()
		{
			return new[]
			{
				"._speechBubble:SimpleTextSpeechBubble._positioner:SideSpeechBubblePositioner+RectTransform",
				"._speechBubble._canvasGroup",
				"._speechBubble._localizableTarget",
				"._positioner=._speechBubble._positioner",
				"._positioner._frame",
				"._positioner._bubbleTransform",
				"._positioner._upArrow",
				"._positioner._downArrow",
				"._positioner._leftArrow",
				"._positioner._rightArrow",
				"._positioner.gameObject.SetActive#False",
			};
		}

		// The race's main input zone beside its zone manager, named so, and the backpack, a child of the root canvas: every
		// usual and boss race scene holds them (a method: partial files' static fields are set in no set order).
		private static string[] RaceZoneAndBackpack()
		{
			return Supplies.Join(new[]
			{
				"_zoneManager:RaceZoneManager+RaceMainZone",
				"/_zoneManager:RaceMainZone._name#RaceMain",
				"_rootCanvasGroup",
				"/RaceInventory:RaceInventory@_rootCanvasGroup",
				"/RaceInventory._inventoryAnimator.runtimeAnimatorController.behaviours.0:InventoryCloseStateEnterAnimatorBehaviour",
				"/RaceInventory._bagAnimator",
				"/RaceInventory._bagBacklight._button+Image",
				"/RaceInventory._closeBodyBacklights[1]._button+Image",
				"/RaceInventory._note._text",
				"/RaceInventory._note._localizable",
				"/RaceInventory._note._firstLine",
				"/RaceInventory._note._secondLine",
				"/RaceInventory._eclipse",
				"/RaceInventory._tabs[2]",
				"/RaceInventory._tabs.0:InventoryToolTab._canvasGroup",
				"/RaceInventory._tabs.0._gumSlotItemPrefab._frame#NONE",
				"/Slots:InventoryModificatorSlotsController@/RaceInventory",
				"/Slots._container",
				"/Slots._poolRoot",
				"/Slots._zeroPoint",
				"/Slots._bag",
				"/Slots._shakePreset",
				"/Slots._points[3]",
				"/Slots._slots[3]+RectTransform._button",
				"/Slots._slots[3]._backlight._button+Image",
			}, Supplies.ArtTab("/RaceInventory"));
		}

		// The mushrooms along the track (the game's money): the generator's preset at its defaults, its two kinds' prefabs under
		// the scene's holder of prefabs, each a trigger the car's collectable taker picks, going back to its pool behind the
		// camera; the rain mushroom (its preset at its defaults) risen only while it rains.
		private static string[] Mushrooms()
		{
			string[] entries =
			{
				"_worldBuilder._mushroomGenerator:MushroomGenerator._preset",
				"_worldBuilder._mushroomGenerator._parent",
			};
			foreach (string kind in new[] { "_usualMushroomPrefab", "_rainMushroomPrefab" })
			{
				entries = Supplies.Join(entries, new[] { "_worldBuilder._mushroomGenerator." + kind + "+CircleCollider2D@/Prefabs:Transform" },
					Supplies.Under("_worldBuilder._mushroomGenerator." + kind,
						"._collider=.CircleCollider2D",
						".CircleCollider2D.isTrigger#True",
						"._sprite",
						"._smashAudio",
						"._particles",
						"._recyclerSlave+BoxCollider2D",
						"._recyclerSlave.BoxCollider2D.isTrigger#True"));
			}
			return Supplies.With(entries, "_worldBuilder._mushroomGenerator._rainMushroomPrefab._preset");
		}

		// The reaction controller's aspects, each with its priority, one line of Chu's in its dialogue container and its other
		// containers empty (the damage's first: the Tutorial puts its own damage reaction there). The priorities and the
		// lines' keys are placeholders.
		private static string[] Aspects()
		{
			string[][] aspects =
			{
				new[] { "UsualDamageReactionAspect", "3", "_regularDialogues._list", "_specialDialogues" },
				new[] { "StartReactionAspect", "1", "_regularDialogues._list" },
				new[] { "HornReactionAspect", "1", "_dialogues._list" },
				new[] { "DistanceMarkerReactionAspect", "1", "_doneCountDialogues._middleDialogues" },
				new[] { "QuestObstacleDoneReactionAspect", "2", "_doneCountDialogues._middleDialogues", "_quests", "_doneQuestDialogues" },
				new[] { "PowerUpTakenReactionAspect", "2", "_bubbleDialogues._list" },
				new[] { "PowerUpEndedReactionAspect", "2", "_bubbleDialogues._list" },
				new[] { "LongJumpReactionAspect", "1", "_dialogues._list" },
			};
			string[] entries = new string[0];
			for (int i = 0; i < aspects.Length; i++)
			{
				string at = "_reactionController._aspects." + i;
				string lines = at + ".aspect." + aspects[i][2];
				entries = Supplies.Join(entries, new[]
				{
					at + ".aspect:" + aspects[i][0],
					at + ".priority#" + aspects[i][1],
					lines + "._list:Dialogue[1]",
					lines + "._list.0._phrases._list[1]",
					lines + "._list.0._phrases._list.0._speakerName#Chu",
					lines + "._list.0._phrases._list.0._localizationKey#Race_" + aspects[i][0].Replace("ReactionAspect", ""),
				}, System.Array.ConvertAll(aspects[i][3..], field => at + ".aspect." + field));
			}
			return entries;
		}

		// The fields of BaseUsualRaceManager that every usual race scene sets (read before kRaceScenes: same file, textual
		// order). The ground is SWR's plank road: it is the one ground generator among the game's classes. The cars the
		// slot may drive are prefabs of the loader's vehicle container.
		private static readonly string[] kUsualRaceFields = Supplies.Join(Supplies.RaceZoneAndBackpack(), new[]
		{
			"_camera",
			"_camera._follower",
			"_camera._lateEffectors.0=_camera._follower",
			"_camera._lateEffectors.1:WunderCameraShaker",
			// What drives out of sight behind the camera goes back to its pool (its place and height are placeholders).
			"/RecyclerMaster:RecyclerMaster+Rigidbody2D+BoxCollider2D@_camera",
			"/RecyclerMaster:RecyclerMaster.Rigidbody2D.bodyType#Kinematic",
			"/RecyclerMaster:RecyclerMaster.BoxCollider2D.isTrigger#True",
			"/RecyclerMaster:RecyclerMaster.transform.localPosition#-12,0,0",
			"/RecyclerMaster:RecyclerMaster.transform.localScale#1,100,1",
			"_camera._anchors",
			"_camera._slave+Camera+PostProcessLayer",
			"_camera._slave.tag#MainCamera",
			"_camera._guide",
			"_camera._encloser",
			"_cameraParallax",
			"_camera._lateSubordinates.0=_cameraParallax",
			"/Prefabs:Transform",
			"/Prefabs:Transform.gameObject.SetActive#False",
			"_eclipse",
			"_startEclipsePreset",
			"_uiController",
			"_raceCounters._canvasGroup",
			"_worldBuilder._momentOffset#12",
			"_worldBuilder._obstacleGenerator",
			"_worldBuilder._surfacePathGenerator:SimplePathGenerator._proceduralGeneratorPrototype:SimpleSlopeSegmentGenerator",
			"_worldBuilder._surfaceGenerator:SWR_GroundSurfaceGenerator._pathGenerator=_worldBuilder._surfacePathGenerator",
			"_worldBuilder._surfaceGenerator._spawnParent",
			"_worldBuilder._surfaceGenerator._plankPrefab@/Prefabs:Transform",
			"_worldBuilder._surfaceGenerator._plankPrefab._collider+UsualSurface",
			"_worldBuilder._surfaceGenerator._plankPrefab._collider.gameObject.tag#Surface",
			"_worldBuilder._surfaceGenerator._plankPrefab._collider.gameObject.layer#14",
			"_worldBuilder._surfaceGenerator._plankPrefab._sprite",
			"_worldBuilder._surfaceGenerator._plankPrefab._rainGlow._rainGlowSprite",
			"_worldBuilder._surfaceGenerator._plankPrefab._preset",
			"_worldBuilder._powerupGenerator:UsualPowerupGenerator",
			// The pick-ups along the track: the rain drum, whose taking begins the rain (its preset's own duration).
			"_worldBuilder._powerupGenerator._spawnParent",
			"_worldBuilder._powerupGenerator._configsList._list[2]._probability#1",
			// A drum every 10 (the generator's own period) is on the track for the camera's 22 from its spawn to the recycler: three.
			"_worldBuilder._powerupGenerator._configsList._list.0._poolSize#3",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup:RainyPowerup+CircleCollider2D@/Prefabs:Transform",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup._collider=_worldBuilder._powerupGenerator._configsList._list.0._powerup.CircleCollider2D",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup.CircleCollider2D.isTrigger#True",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup._drumGameObject",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup._animator",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup._preset",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup._audio",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup._recyclerSlave+BoxCollider2D",
			"_worldBuilder._powerupGenerator._configsList._list.0._powerup._recyclerSlave.BoxCollider2D.isTrigger#True",
			"_vehicleLoader:UsualVehicleLoader._follower=_camera._follower",
			"_vehicleLoader._vehicleContainer._vehicles._list:WheelVehicleController[2]",
			"_vehicleLoader._effects._defaultGroup._groundBrakeParticles",
			"_vehicleLoader._effects._defaultGroup._groundJumpParticles",
			"_vehicleLoader._effects._defaultGroup._groundRideParticles",
			"_vehicleLoader._driverLoader._slideParticlesPrefab",
			// Chu's animation events' receiver beside his animator; his stand-up clip (1 s, a placeholder) ends in its event.
			"_vehicleLoader._driverLoader._drivers._chuDriverPrefab._animator+ChuDriveAnimationController",
			"_vehicleLoader._driverLoader._drivers._chuDriverPrefab._animationController=_vehicleLoader._driverLoader._drivers._chuDriverPrefab._animator.ChuDriveAnimationController",
			"_vehicleLoader._driverLoader._drivers._chuDriverPrefab._animator.runtimeAnimatorController.animationClips[1]",
			"_vehicleLoader._driverLoader._drivers._chuDriverPrefab._animator.runtimeAnimatorController.animationClips.0.name#RideStandup",
			"_vehicleLoader._driverLoader._drivers._chuDriverPrefab._animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_EndStandup",
			"_vehicleLoader._driverLoader._drivers._broDriverPrefab._stepsPlayer:RandomAudioClipPlayer._source",
			"_vehicleLoader._driverLoader._drivers._broDriverPrefab._walkAwayController._animator.runtimeAnimatorController.behaviours.0:BroStandUpReadyStateMachineBehaviour",
			"_vehicleLoader._driverLoader._drivers._broDriverPrefab._walkAwayController._walkManager",
			"_vehicleLoader._driverLoader._drivers._broDriverPrefab._gumPoint",
			"_vehicleLoader._coopHandler",
			"_failController",
			"_switcher._config:RaceSceneSwitcherConfig._eclipsePreset",
			"_switcher._eclipse=_eclipse",
			"_weatherController._camera=_camera",
			"_weatherController._root",
			// The weathers a race draws from, half cloudy by day and half rainy in the evening (placeholder probabilities).
			"_weatherController._container._configs._list[2]",
			"_weatherController._container._configs._list.0._prefabs:Cloudy[1]",
			"_weatherController._container._configs._list.1._prefabs:Rain[1]._preset",
			"_weatherController._container._configs._list.1._prefabs.0._particles",
			"_weatherController._container._configs._list.1._prefabs.0._particlesPin",
			"_weatherController._container._configs._list.1._prefabs.0._flash",
			"_weatherController._container._configs._list.0._dayPartConfigs._list.0._dayPart#Day",
			"_weatherController._container._configs._list.1._dayPartConfigs._list.0._dayPart#Evening",
			"_weatherController._dayPartHandler",
			"_weatherController._startMode#Race",
			"_dialoguePlayer",
			"_reactionController._dialoguePlayer=_dialoguePlayer",
			"_reactionController._poseDispatcher",
			"_projectileRoot",
			"_speechBubbleRoot+Canvas",
			"_overlayCanvas",
			"_modificatorStash:UsualModificatorStash",
			"_modificatorGenerator:UsualModificatorGenerator._stash=_modificatorStash",
		},
			Supplies.Mushrooms(),
			Supplies.DayParts(),
			Supplies.Clouds("_weatherController._container._configs._list.0._prefabs.0"),
			Supplies.Aspects(),
			Supplies.Pets(),
			Supplies.Under("_vehicleLoader._vehicleContainer._vehicles._list[2]", Supplies.VehicleFields()),
			Supplies.Under("_vehicleLoader._vehicleContainer._vehicles._list.0", Supplies.DamageClips()),
			Supplies.Under("_vehicleLoader._vehicleContainer._vehicles._list.1", Supplies.DamageClips()),
			new[]
			{
				"_vehicleLoader._vehicleContainer._vehicles._list.0._bodyRigidbody=_vehicleLoader._vehicleContainer._vehicles._list.0.Rigidbody2D",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._bodyRigidbody=_vehicleLoader._vehicleContainer._vehicles._list.1.Rigidbody2D",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._specialTriggerHolder+VehicleCollectableTaker+BoxCollider2D",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._specialTriggerHolder+VehicleCollectableTaker+BoxCollider2D",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._specialTriggerHolder.tag#CollectableTaker",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._specialTriggerHolder.tag#CollectableTaker",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._specialTriggerHolder.BoxCollider2D.isTrigger#True",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._specialTriggerHolder.BoxCollider2D.isTrigger#True",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._specialTriggerHolder.VehicleCollectableTaker._vehicle=_vehicleLoader._vehicleContainer._vehicles._list.0",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._specialTriggerHolder.VehicleCollectableTaker._vehicle=_vehicleLoader._vehicleContainer._vehicles._list.1",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._carName#Handicraft",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._carName#Ghost",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._seats.1._name#Bro",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._seats.1._name#Bro",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._slideAudioController._vehicle=_vehicleLoader._vehicleContainer._vehicles._list.0",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._slideAudioController._vehicle=_vehicleLoader._vehicleContainer._vehicles._list.1",
				"_vehicleLoader._vehicleContainer._vehicles._list.0._slideAudioController._reporter=_vehicleLoader._vehicleContainer._vehicles._list.0._bodyGroundReporter",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._slideAudioController._reporter=_vehicleLoader._vehicleContainer._vehicles._list.1._bodyGroundReporter",
			},
			Supplies.Under("_vehicleLoader._driverLoader._drivers._chuDriverPrefab", Supplies.RiderFields()),
			// Chu walks by himself on his own body (a story gate's walk, turning his animator's sprite; his speed and his height
			// over the ground, his 1×1 box on it, placeholders),
			// or by the player's Left and Right once a quest's scene unlocks his walk.
			Supplies.Under("_vehicleLoader._driverLoader._drivers._chuDriverPrefab",
				"+ChuWalkManager+RaceAutoPhysWalkController+RacePressPhysWalkController+RaceWalkWorker",
				".RacePressPhysWalkController._delayDuration#0",
				"._animator+SpriteRenderer",
				"._walk=_vehicleLoader._driverLoader._drivers._chuDriverPrefab.ChuWalkManager",
				".ChuWalkManager._autoWalkController=_vehicleLoader._driverLoader._drivers._chuDriverPrefab.RaceAutoPhysWalkController",
				".ChuWalkManager._walkSpeed.value#3",
				".ChuWalkManager._animator=_vehicleLoader._driverLoader._drivers._chuDriverPrefab._animator",
				".RaceWalkWorker._positionOffset.value#0,0.5"),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._broDriverPrefab", Supplies.RiderFields()),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._chuSpeechBubbleHolderPrefab", Supplies.BubbleFields()),
			Supplies.Under("_vehicleLoader._driverLoader._drivers._broSpeechBubbleHolderPrefab", Supplies.BubbleFields()));

		// Each car's power-ups, one for every tool the shop sells and the quest cannons' carrot and sapling: { modificator, its
		// fields ("a|b"), its holder, the holder's fields }. The slam uses the jumper's holder; the salt, carrot and sapling shoot
		// from the cannon holder; the sustained scissors' holder is the trigger the mint meets. Clips, sprites and animators are
		// blank placeholders; the presets keep their own values.
		private static string[][] CarPowerUps()
		{
			string[] weapon = { "_animator", "_wooshAudio", "_wooshSounds" };
			return new[]
			{
				new[] { "Brake", "_config" },
				new[] { "Booster", "_config", "Booster", "_animator", "_usageAudio" },
				new[] { "Jumper", "_config|_backWheel|_frontWheel", "Jumper", "_animator", "_usageAudio" },
				new[] { "Slam", "_config|_backWheel|_frontWheel|_saltCollectPoint" },
				Supplies.With(new[] { "Axe", "", "Axe", "_chopAudio", "_chopPoint" }, Supplies.Swing("AnimEvent_Chop")),
				Supplies.With(new[] { "Bat", "", "Bat", "_kickAudio", "_kickPoint" }, Supplies.Swing("AnimEvent_Kick")),
				// (The scissors' animator on the holder, whose "Use" clip's event chops at the point above the car: placeholders.)
				new[] { "Scissors", "", "Scissors", "_chopAudio", "_chopPoint.localPosition#0,1,0", "_wooshAudio", "_wooshSounds", "transform+Animator",
					"_animator=.Animator", "Animator.runtimeAnimatorController.animationClips[1]", "Animator.runtimeAnimatorController.animationClips.0.name#Use",
					"Animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_Chop", "Animator.runtimeAnimatorController.animationClips.0.length#0.25" },
				// The brush held out one ahead of the car, above a hare it paints (a placeholder reach).
				Supplies.With(new[] { "Brush", "", "Brush", "_paintAudio", "_paintPoint.localPosition#1,0.5,0" }, Supplies.Swing("AnimEvent_Paint")),
				Supplies.With(new[] { "Pick", "", "Pick", "_hitAudio", "_hitPoint", "_animator.runtimeAnimatorController.behaviours.0:EnterExitStateAnimatorBehaviour" }, weapon),
				// The bumper's box ahead of the car, tagged as a bumper, which its Use clip (held while in use) switches on: the boxes
				// it meets break on it.
				new[] { "Bumper", "", "Bumper", "_usageAudio", "transform.localPosition#1,0,0", "+BoxCollider2D", "BoxCollider2D.isTrigger#True", "BoxCollider2D.enabled#False",
					"gameObject.tag#Bumper", "+Animator", "_animator=.Animator", "Animator.runtimeAnimatorController.animationClips[1]",
					"Animator.runtimeAnimatorController.animationClips.0.name#Use", "Animator.runtimeAnimatorController.animationClips.0.enables.0#BoxCollider2D",
					"Animator.runtimeAnimatorController.animationClips.0.next#Use" },
				new[] { "Propeller", "_config", "Propeller", "_animator", "_usageAudio" },
				// The juicer's box ahead of the car, which its Use clip (held while in use) switches on: the trigger the cactus totem meets.
				new[] { "Juicer", "", "Juicer", "_usageAudio", "transform.localPosition#1,0,0", "+BoxCollider2D", "BoxCollider2D.isTrigger#True", "BoxCollider2D.enabled#False",
					"+Animator", "_animator=.Animator", "Animator.runtimeAnimatorController.animationClips[1]", "Animator.runtimeAnimatorController.animationClips.0.name#Use",
					"Animator.runtimeAnimatorController.animationClips.0.enables.0#BoxCollider2D", "Animator.runtimeAnimatorController.animationClips.0.next#Use" },
				new[] { "Flamethrower", "_preset", "Flamethrower", "_animator" },
				new[] { "Stormshield", "_preset", "Stormshield", "_animator" },
				new[] { "Battery", "_preset", "Battery", "_animator", "_fullEnergy", "_blinkEnergy", "_completeGlow" },
				new[] { "SustainedScissors", "", "SustainedScissors", "_chopPoint", "transform+BoxCollider2D", "BoxCollider2D.isTrigger#True",
					"gameObject.tag#SustainedScissors" },
				Supplies.With(new[] { "Salt", "_cannon|_preset._prefab", "Cannon", "_audio", "_launchPoint" }, Supplies.Clip("Use", "AnimEvent_Launch")),
				// The quest cannons' shots (made while their quest is the main quest), from the salt's cannon holder.
				new[] { "Carrot", "_cannon|_preset._prefab._sprite|_preset._prefab._explosionParticles|_preset._prefab._preset" },
				new[] { "Sapling", "_cannon|_preset._prefab._trailParticles|_preset._prefab._explosionParticles|_preset._prefab._preset" },
				// The gift's holder throws its buckets from a pool of its preset's size, each a trigger on a kinematic body that hooks
				// onto the gift tree's branch (placeholders); the prefab's trigger off, as a pushed bucket's (a pop switches it on).
				new[] { "Gift", "", "Gift", "_bucketPrefab", "_bucketRoot", "_preset", "_preset._bucketPoolSize#3", "_preset._throw.curve", "_launchPoint",
					"_bucketPrefab._sprite", "_bucketPrefab+BoxCollider2D+Rigidbody2D", "_bucketPrefab.Rigidbody2D.bodyType#Kinematic", "_bucketPrefab._collider=._bucketPrefab.BoxCollider2D", "_bucketPrefab.BoxCollider2D.isTrigger#True",
					"_bucketPrefab.BoxCollider2D.enabled#False", "_bucketPrefab._preset=._preset", "_bucketPrefab._particles", "_bucketPrefab._throwAudio", "_bucketPrefab._dropAudio",
					"_bucketPrefab._attachAudio", "_bucketPrefab._rotator" },
				// The mushroomer's cannon (its Use clip's event launches) and its spear, a trigger tagged as the mushroomer's, flown to
				// the target ahead of the car and above it (placeholders).
				new[] { "Mushroomer", "", "Mushroomer", "_animator", "_cannon+Animator", "_cannon._animator=._cannon.Animator",
					"_cannon.Animator.runtimeAnimatorController.animationClips[1]", "_cannon.Animator.runtimeAnimatorController.animationClips.0.name#Use",
					"_cannon.Animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_Launch", "_cannon.Animator.runtimeAnimatorController.animationClips.0.length#0.25",
					"_cannon._audio", "_cannon._launchPoint", "_particleSystem", "_spear+BoxCollider2D", "_spear.gameObject.tag#Mushroomer", "_target.localPosition#4,1,0",
					"_preset", "_spearRigidbody", "_spearTrigger=._spear.BoxCollider2D", "_spear.BoxCollider2D.isTrigger#True", "_spear.BoxCollider2D.enabled#False" },
			};
		}

		// A holder's animator on the holder (its clip's events call the holder) with its one clip, a quarter of a second long, whose
		// event comes at its end (placeholders).
		private static string[] Clip(string name, string animEvent)
		{
			return new[]
			{
				"+Animator",
				"_animator=.Animator",
				"Animator.runtimeAnimatorController.animationClips[1]",
				"Animator.runtimeAnimatorController.animationClips.0.name#" + name,
				"Animator.runtimeAnimatorController.animationClips.0.events.0#" + animEvent,
				"Animator.runtimeAnimatorController.animationClips.0.length#0.25",
			};
		}

		// A swung tool's holder: its Use clip, whose event finds what it hits, and its woosh.
		private static string[] Swing(string animEvent)
		{
			return Supplies.With(Supplies.Clip("Use", animEvent), "_wooshAudio", "_wooshSounds");
		}

		// The cars' obstacle pass triggers, which the obstacles' pass triggers meet (a child of each car: the trigger tags its
		// own GameObject).
		private static string[] PassTriggers()
		{
			string[] entries = new string[0];
			for (int i = 0; i < 2; i++)
			{
				string car = "_vehicleLoader._vehicleContainer._vehicles._list." + i;
				entries = Supplies.Join(entries, new[]
				{
					"/PassTrigger" + i + ":VehicleObstaclePassTrigger+BoxCollider2D@" + car,
					"/PassTrigger" + i + ":VehicleObstaclePassTrigger.BoxCollider2D.isTrigger#True@" + car,
					"/PassTrigger" + i + ":VehicleObstaclePassTrigger._vehicle=" + car + "@" + car,
				});
			}
			return entries;
		}

		// The race's obstacles: the obstacle generator's configs, each obstacle a prefab under the scene's inactive holder of
		// prefabs ("/Prefabs"), laid on the ground's path. Obstacles "Type" or "Type:Field#Value:..." (fields of the obstacle).
		private static string[] Obstacles(params string[] obstacles)
		{
			string[] entries = new[] { "_worldBuilder._obstacleGenerator._configsList._list[" + obstacles.Length + "]" };
			for (int i = 0; i < obstacles.Length; i++)
			{
				string[] parts = obstacles[i].Split(':');
				string at = "_worldBuilder._obstacleGenerator._configsList._list." + i;
				// A box's collider is on its prefab before the box (as in its asset): its RequireComponent adds no other one.
				string[] made = typeof(BoxObstacle).IsAssignableFrom(Supplies.FindType(parts[0]))
					? new[] { "/_obstacle" + i + ":" + parts[0] + "+BoxCollider2D@/Prefabs:Transform", at + "._obstacle=/_obstacle" + i + ":" + parts[0] }
					: new[] { at + "._obstacle:" + parts[0] + "+BoxCollider2D@/Prefabs:Transform" };
				entries = Supplies.Join(entries, made, new[]
				{
					at + "._pathGenerator=_worldBuilder._surfacePathGenerator",
					at + "._parent",
					at + "._poolSize#4",
				}, Supplies.Under(at + "._obstacle", Supplies.ObstacleFields(parts[0])),
					System.Array.ConvertAll(parts, part => at + "._obstacle." + part)[1..]);
			}
			return entries;
		}

		// An obstacle prefab's fields (the box's; a quest's, its own in its race's table): its trigger collider (a damager's), its recycler's and pass trigger's (both of its
		// parts'; none for the big goat and the cave, which report their pass themselves), and those of its kind.
		private static string[] ObstacleFields(string type)
		{
			string[] common =
			{
				".BoxCollider2D.isTrigger#True",
				".gameObject.tag#Damager",
				"._recyclerSlave+BoxCollider2D",
				"._recyclerSlave.BoxCollider2D.isTrigger#True",
				"._passTrigger:ObstaclePassTrigger._enter+BoxCollider2D",
				"._passTrigger._exit+BoxCollider2D",
				"._passTrigger._enter.BoxCollider2D.isTrigger#True",
				"._passTrigger._exit.BoxCollider2D.isTrigger#True",
			};
			common = type == "BigGoatObstacle" || type == "CaveObstacle" ? common[..4] : common;
			if (type.EndsWith("Quest"))
			{
				return common;
			}
			// An obstacle whose hit rumbles: its vibration preset's placeholder rumble.
			if (Supplies.FindField(Supplies.FindType(type), "_vibrationPreset") != null)
			{
				common = Supplies.Join(common, Supplies.Rumble("._vibrationPreset"));
			}
			if (type.EndsWith("PitObstacle"))
			{
				// A pit: a flat stretch of ground two long, its damager a trigger on it.
				return Supplies.Join(Supplies.With(common, "._sprite", "._damager+BoxCollider2D", "._damager.BoxCollider2D.isTrigger#True", "._damager._particles",
					"._hitAudio", "._segmentGenerator._path[1]", "._segmentGenerator._path.0.p1#1,0", "._segmentGenerator._path.0.p2#2,0"), Supplies.Rumble("._damager._vibrationPreset"));
			}
			if (type.EndsWith("TotemObstacle"))
			{
				// A totem: four parts of its kind (the preset's count, as its asset reads it once loaded) stacked by the totem, each a trigger the car's body hits (the
				// cactus's first part its mushroom part).
				string part = type == "BarrelsTotemObstacle" ? "BarrelTotemPart" : type == "CactusTotemObstacle" ? "CactusTotemPart" : "WoodenTotemPart";
				string[] totem = Supplies.With(common, "._preset.partsCountRange.min#4", "._preset.partsCountRange.max#4", "._partImpactAnimator", "._groundImpactAnimator", "._collapseAudio",
					"._partsHitAudio", "._surfaceHitAudio", "._parts[4]");
				for (int i = 0; i < 4; i++)
				{
					string at = "._parts." + i;
					string kind = part == "CactusTotemPart" && i == 0 ? "MushroomCactusTotemPart" : type == "FlowerTotemObstacle" && i == 0 ? "FlowerTotemPart" : part;
					totem = Supplies.With(totem, at + ":" + kind + "+BoxCollider2D+SpriteRenderer", at + ".BoxCollider2D.isTrigger#True", at + "._particles");
					totem = kind == "BarrelTotemPart" ? Supplies.With(totem, at + "._bodyGameObject")
						: kind == "CactusTotemPart" ? Supplies.With(totem, at + "._leftHandSprite", at + "._rightHandSprite", at + "._totemPreset")
						: totem;
				}
				return part == "CactusTotemPart" ? Supplies.With(totem, "._mushroomPart=._parts.0") : totem;
			}
			if (type == "MoleObstacle")
			{
				// The mole: the obstacle's box its trigger, its damager's own box hitting once it surfaces.
				return Supplies.With(common, "._trigger=.BoxCollider2D", "._preset", "._damager+BoxCollider2D", "._damager._collider=._damager.BoxCollider2D",
					"._damager.BoxCollider2D.isTrigger#True", "._damager.gameObject.tag#Damager", "._damager._animator", "._damager._hitAudio", "._damager._trailAudio",
					"._damager._appearanceAudio", "._damager._trailParticles", "._damager._hitParticles");
			}
			if (type == "SnowdriftObstacle" || type == "RockBoxObstacle" || type == "RandomBoxObstacle")
			{
				// The boxes: broken by a hit, with its particles, sound and sprite.
				return Supplies.With(common, "._particles", "._collapse", "._sprite", type == "RockBoxObstacle" ? "._sprites" : "._sprite.enabled#True");
			}
			// Any other obstacle: its own fields in its race's table.
			return common;
		}

		// A lake's fields (the ice lake, the lava lake): its box, its two ground surfaces, its camera zone and its blank effects.
		private static string[] LakeFields()
		{
			return new[]
			{
				"._preset",
				"._matterTransform",
				"._triggerCollider=.BoxCollider2D",
				"._surfaceCollider+UsualSurface",
				"._surfaceCollider.gameObject.tag#Surface",
				"._surfaceCollider.gameObject.layer#14",
				"._fakeSurfaceCollider+UsualSurface",
				"._fakeSurfaceCollider.gameObject.tag#Surface",
				"._fakeSurfaceCollider.gameObject.layer#14",
				"._cameraZoneCollider.isTrigger#True",
				"._effects._crack+Animator",
				"._effects._trail.sprite",
				"._effects._trailAudio",
				"._effects._trailAudioTranform",
			};
		}

		// A hill's fields: its stretch of ground (flat, two long: a placeholder), the trigger whose entering cuts the engine and
		// the one whose leaving restarts it.
		private static string[] HillFields()
		{
			return new[]
			{
				"._segmentGenerator._path[1]",
				"._segmentGenerator._path.0.p1#1,0",
				"._segmentGenerator._path.0.p2#2,0",
				"._engineCutTrigger+BoxCollider2D",
				"._engineCutTrigger._trigger=._engineCutTrigger.BoxCollider2D",
				"._engineCutTrigger.BoxCollider2D.isTrigger#True",
				"._engineRestartTrigger+BoxCollider2D",
				"._engineRestartTrigger._trigger=._engineRestartTrigger.BoxCollider2D",
				"._engineRestartTrigger.BoxCollider2D.isTrigger#True",
			};
		}

		// A tutorial obstacle prefab's fields (under the path of a config's obstacle): a damager's tag, its recycler's and pass trigger's
		// colliders, its pause (before the obstacle) and modificator triggers on the colliders they watch, its pointer on the pointer layer,
		// showing as the scenario's pointer data says.
		private static string[] TutorialObstacleFields()
		{
			return new[]
			{
				".gameObject.tag#Damager",
				"._recyclerSlave+BoxCollider2D",
				"._recyclerSlave.BoxCollider2D.isTrigger#True",
				"._passTrigger:ObstaclePassTrigger._enter+BoxCollider2D",
				"._passTrigger._enter.BoxCollider2D.isTrigger#True",
				"._passTrigger._exit+BoxCollider2D",
				"._passTrigger._exit.BoxCollider2D.isTrigger#True",
				"._pauseTrigger+BoxCollider2D",
				"._pauseTrigger._collider=._pauseTrigger.BoxCollider2D",
				"._pauseTrigger.BoxCollider2D.isTrigger#True",
				// Before the obstacle, so that time stops before the car meets it (the distance a placeholder).
				"._pauseTrigger.transform.localPosition#-3,0,0",
				"._modificatorTrigger+BoxCollider2D",
				"._modificatorTrigger._collider=._modificatorTrigger.BoxCollider2D",
				"._modificatorTrigger.BoxCollider2D.isTrigger#True",
				"._pointer._parallaxLayerKey._constant#PointerLayer",
				"._pointer._sharedData=_scenarioController._pointerSharedData",
			};
		}

		// A quest obstacle that lays one of its pooled clusters (two prefabs of the cluster type, under the scene's holder of
		// prefabs) and recycles itself, as config i of the race's obstacle generator.
		private static string[] QuestClusters(int i, string cluster)
		{
			return Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list." + i + "._obstacle",
				"._preset",
				"._prefabs:" + cluster + "[2]@/Prefabs:Transform",
				"._prefabs.0._recyclerSlave+BoxCollider2D",
				"._prefabs.1._recyclerSlave+BoxCollider2D",
				"._prefabs.0._recyclerSlave.BoxCollider2D.isTrigger#True",
				"._prefabs.1._recyclerSlave.BoxCollider2D.isTrigger#True");
		}

		// The entries with the path of an object put before each of their paths (those begun with a dot).
		private static readonly Supply[] kRaceScenes =
		{
			new Supply(null, typeof(NFR_Manager), Supplies.Join(Supplies.kUsualRaceFields, Supplies.PassTriggers(), Supplies.Obstacles("SnowdriftObstacle", "RareTreeQuest", "IcePitObstacle", "WoodenTotemObstacle", "TreefallObstacle", "HillObstacle", "DeadTreeQuest", "YoungTreeQuest"),
				Supplies.NightForestObstacles(),
				// The rare tree: its trunk and branches, the termites' area above the ground (placeholder corners) and its termites.
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle",
					"._preset._termites._prefab",
					"._minCornerTermiteArea.localPosition#-0.5,1,0",
					"._maxCornerTermiteArea.localPosition#0.5,3,0",
					"._trunk",
					"._leftBranch",
					"._rightBranch",
					"._sprayParticles",
					"._termiteRoot",
					"._target",
					"._performAudio"), new[] {
				"_switcher._currentBiomeScene#NFL",
				"_eventTrigger" },
				// The deer encounter (NFE): its ground flat and 20 long, Spoloh flying between two points around Chu, the camera
				// zone whose zoom (none) walks Chu to the deer (the deer's points ahead of the encounter's place), the deer's
				// speaker and animator, the choice popup with its buttons and input zone (confirm: accept, decline: decline), its
				// message keys and dialogues empty, the Bell's presentation without its art (placeholders).
				new[] {
				"_eventTrigger._ambience",
				"_eventTrigger._prefab@/Prefabs:Transform",
				"/NFESpolohPoint0:Transform@_eventTrigger._prefab._spoloh._infinityTrajectoryRoot",
				"/NFESpolohPoint1:Transform@_eventTrigger._prefab._spoloh._infinityTrajectoryRoot",
				"/NFESpolohPoint1:Transform.localPosition#1,1,0",
				"/NFEZoomZone:WunderCameraZone+BoxCollider2D@_eventTrigger._prefab",
				"/NFEZoomZone:WunderCameraZone.BoxCollider2D.isTrigger#True",
				"/NFEZoomZone:WunderCameraZone._modifiers._list[1]",
				"/NFEZoomZone:WunderCameraZone._modifiers._list.0=_eventTrigger._prefab._zoomModifier" },
				Supplies.Under("_eventTrigger._prefab",
					"._floaterPreset",
					"._segmentGenerator._path[1]",
					"._segmentGenerator._path.0.p1#10,0",
					"._segmentGenerator._path.0.p2#20,0",
					"._spoloh._spoloh",
					"._centerPoint",
					"._chuWalkLeftBorder",
					"._chuDeerPoint.localPosition#4,0,0",
					"._chuDeerClosePoint.localPosition#5,0,0",
					"._zoomModifier._targetZoom#1",
					"._deerSpeechBubble",
					"._deerSpeaker._speakerName#DeerSpirit",
					"._deer._animator",
					"._deerAmbience",
					"._uiTransform",
					"._artifactPresentationPrefab+RectTransform@/Prefabs:Transform",
					"._artifactPresentationPrefab._titleText",
					"._artifactPresentationPrefab._container",
					"._dialogueEncounter0",
					"._dialogueEncounter1",
					"._dialogueBroWalkAway0",
					"._dialogueBroWalkAway1",
					"._dialogueDeerConversation",
					"._popup._messageLocalizable",
					"._popup._leftBtnLocalizable",
					"._popup._rightBtnLocalizable",
					"._popup._buttonsRoot",
					"._popup._leftButton",
					"._popup._rightButton",
					"._popup._inputZone:ChoicePopupZone._confirmButton=._popup._leftButton",
					"._popup._inputZone._declineButton=._popup._rightButton",
					"._popup._canvasGroup",
					"._popup._rectTransform",
					"._firstEncounterContainer",
					"._secondEncounterContainer",
					"._audio"))),
			// WFR: the ground's path lies on a landscape path, which the event's controller tilts.
			new Supply(null, typeof(WFR_Manager), Supplies.Join(Supplies.kUsualRaceFields, Supplies.PassTriggers(), Supplies.Obstacles("SnowdriftObstacle", "AshberryQuest", "IcePitObstacle", "IceLakeObstacle", "SleeperQuest", "SnowmenQuest", "HareCarrotQuest", "BlueberryQuest"),
				Supplies.WinterForestObstacles(),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle",
					// The ashberries: clusters of one berry the car's collectable taker picks, each a step of the quest.
					"._preset._prefab+SpriteRenderer+BoxCollider2D+AudioSource+ParticleSystem",
					"._preset._prefab.BoxCollider2D.isTrigger#True",
					"._preset._prefab._sprites",
					"._prefabs:AshberryCluster[2]@/Prefabs:Transform",
					"._prefabs.0._preset=._preset",
					"._prefabs.1._preset=._preset",
					"._prefabs.0._recyclerSlave+BoxCollider2D",
					"._prefabs.1._recyclerSlave+BoxCollider2D",
					"._prefabs.0._recyclerSlave.BoxCollider2D.isTrigger#True",
					"._prefabs.1._recyclerSlave.BoxCollider2D.isTrigger#True"),
				new[] {
				"/Berry0:AshberryPlaceholder@_worldBuilder._obstacleGenerator._configsList._list.1._obstacle._prefabs.0",
				"/Berry1:AshberryPlaceholder@_worldBuilder._obstacleGenerator._configsList._list.1._obstacle._prefabs.1",
				"_switcher._currentBiomeScene#WFL",
				"_worldBuilder._surfacePathGenerator._master:SimplePathGenerator._proceduralGeneratorPrototype:SimpleSlopeSegmentGenerator",
				"_sleeperQuest",
				"_eventController._rockObstacleGenerator",
				"_eventController._modificatorGenerator._stash=_eventController._modificatorStash" })),
			new Supply(null, typeof(GFR_Manager), Supplies.Join(Supplies.kUsualRaceFields, Supplies.CameraTrigger(), Supplies.PassTriggers(), Supplies.Obstacles("RockBoxObstacle", "FrogQuest", "WoodenTotemObstacle",
				"HedgehogsObstacle", "FenceObstacle", "SleepingBearQuest", "HarePaintQuest", "FawnCarrotQuest"),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.3._obstacle", Supplies.HedgehogsFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.4._obstacle", Supplies.FenceFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.5._obstacle", Supplies.SleepingBearFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.6._obstacle", Supplies.HarePaintFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.7._obstacle", Supplies.FawnCarrotFields()),
				// The frogs: the flamethrower's flame meets the frog's trigger.
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle",
					"._animator",
					"._trigger+BoxCollider2D",
					"._trigger._trigger=._trigger.BoxCollider2D",
					"._trigger.BoxCollider2D.isTrigger#True",
					"._meltAudio",
					"._frogAudio:RandomAudioClipPlayer._source",
					"._preset"), new[] {
				"_switcher._currentBiomeScene#GFL",
				"_eventGateTrigger" },
				// The GFE gate: its ground flat and 20 long, its stop and zoom zones' triggers, Spoloh flying between two points around
				// Chu, the woods point Chu walks to, its dialogues without lines (placeholders).
				new[] {
				"_switcher._nextBiomeScene#GFE",
				"_eventGateTrigger._prefab@/Prefabs:Transform",
				"/GFESpolohPoint0:Transform@_eventGateTrigger._prefab._spoloh._infinityTrajectoryRoot",
				"/GFESpolohPoint1:Transform@_eventGateTrigger._prefab._spoloh._infinityTrajectoryRoot",
				"/GFESpolohPoint1:Transform.localPosition#1,1,0" },
				Supplies.Under("_eventGateTrigger._prefab",
					"._floaterPreset",
					"._segmentGenerator._path[1]",
					"._segmentGenerator._path.0.p1#10,0",
					"._segmentGenerator._path.0.p2#20,0",
					"._spoloh._spoloh",
					"._chuWalkLeftBorder",
					"._chuWoodsPoint.localPosition#4,0,0",
					"._stopZone+BoxCollider2D",
					"._stopZone.BoxCollider2D.isTrigger#True",
					"._zoomZone+BoxCollider2D",
					"._zoomZone.BoxCollider2D.isTrigger#True",
					"._zoomModifier:ZoomModifier",
					"._chuSpolohDialogue",
					"._chuMusicDialogue",
					"._broWalkAwayDialogue"))),
			// STR: the pants quest's generator (before the usual race's).
			new Supply(null, typeof(STR_Manager), Supplies.Join(new[] { "_worldBuilder._obstacleGenerator:STR_ObstacleGenerator" }, Supplies.kUsualRaceFields, Supplies.CameraTrigger(), Supplies.PassTriggers(),
				Supplies.Obstacles("RandomBoxObstacle:_obstacleType#LogBox:_damagerType#LogBox", "DewQuest", "MoleObstacle", "BigGoatObstacle", "FenceObstacle", "BillboardsQuest", "HatQuest", "PantsQuest"),
				Supplies.PantsFields(7),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.3._obstacle", Supplies.BigGoatFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.4._obstacle", Supplies.FenceFields()),
				Supplies.BillboardsFields(5),
				Supplies.HatFields(6),
				Supplies.QuestClusters(1, "DewCluster"), new[] {
				"_switcher._currentBiomeScene#STL",
				"_eventGateTrigger",
				// The Puya mirage, seen once the hat quest (whose wind the mirage blows) is half done (markers' places are placeholders).
				"_mirageController:PuyaMirageController._spawnRoot",
				"_mirageController._prefab@/Prefabs:Transform",
				"_mirageController._prefab._animator",
				"_mirageController._prefab._material",
				"_mirageController._prefab._appearanceMarker.localPosition#2,0,0",
				"_mirageController._prefab._hidingMarker.localPosition#30,0,0",
				"_mirageController._prefab._completionMarker.localPosition#20,0,0",
				"_mirageController._preset",
				"_mirageController._trigger._questName#ST_Hat" },
				// The STE gate: its ground flat and 20 long, its stop zone's trigger, the stone head (its speaker and bubble, Chu's walk point), its
				// dialogues without lines (placeholders).
				new[] {
				"_switcher._nextBiomeScene#STE",
				"_eventGateTrigger._prefab@/Prefabs:Transform" },
				Supplies.Under("_eventGateTrigger._prefab",
					"._floaterPreset",
					"._segmentGenerator._path[1]",
					"._segmentGenerator._path.0.p1#10,0",
					"._segmentGenerator._path.0.p2#20,0",
					"._chuWalkLeftBorder",
					"._chuHeadInPoint.localPosition#4,0,0",
					"._stopZone+BoxCollider2D",
					"._stopZone.BoxCollider2D.isTrigger#True",
					"._stoneHead._animator",
					"._stoneHead._singAudio",
					"._stoneHeadSpeaker._speakerName#StoneHead",
					"._stoneHeadSpeaker._speakDust",
					"._stoneHeadSpeechBubble",
					"._chuStartDialogue",
					"._chuHeadDialogue",
					"._broWalkAwayDialogue"))),
			new Supply(null, typeof(RMR_Manager), Supplies.Join(Supplies.kUsualRaceFields, Supplies.PassTriggers(), Supplies.Obstacles("RandomBoxObstacle:_obstacleType#StoneBox:_damagerType#StoneBox", "FeathersQuest",
				"RollingStonesObstacle", "BridgeObstacle", "FlyingBushQuest", "BlackSlimeQuest", "SaltQuest", "FlowerTotemObstacle", "FlowerBudQuest"),
				Supplies.QuestClusters(1, "BirdCluster"),
				// The mountains' own obstacles and the quests' (Supplies.Obstacles.Mountain.cs); the salt piles on their own layer.
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.2._obstacle", Supplies.RollingStonesFields()),
				Supplies.BridgeFields("_worldBuilder._obstacleGenerator._configsList._list.3._obstacle"),
				Supplies.FlyingBushFields("_worldBuilder._obstacleGenerator._configsList._list.4._obstacle"),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.5._obstacle", Supplies.BlackSlimeFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.6._obstacle", Supplies.SaltFields()),
				Supplies.FlowerTotemFields("_worldBuilder._obstacleGenerator._configsList._list.7._obstacle"), Supplies.MountainGuarantees(9, 3), new[] {
				// The feathers' clusters, the first quest's, come at least every third.
				"_worldBuilder._obstacleGenerator._configsList._list.1._normalData.guaranteedCount#2",
				"/SaltPiles:WunderCameraParallaxLayer@_cameraParallax",
				"/SaltPiles:WunderCameraParallaxLayer._factor#0.8,1",
				"_cameraParallax._layers.0=/SaltPiles",
				"_switcher._currentBiomeScene#RML",
				"_eventGateTrigger" })),
			new Supply(null, typeof(KCR_Manager), Supplies.Join(Supplies.kUsualRaceFields, Supplies.CameraTrigger(), Supplies.PassTriggers(), Supplies.Obstacles("RandomBoxObstacle:_obstacleType#HoverBox:_damagerType#HoverBox", "MushroomJuiceQuest", "BarrelsTotemObstacle",
				"StalactitesObstacle", "CaveObstacle", "BarrelObstacle", "RisingBoxObstacle", "VolcanoesQuest", "BeetleSlimeQuest", "GuanoQuest", "LavaLakeObstacle"),
				// The city's own obstacles and the quests' (Supplies.Obstacles.Mountain.cs).
				Supplies.StalactitesFields("_worldBuilder._obstacleGenerator._configsList._list.3._obstacle"),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.4._obstacle", Supplies.CaveFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.5._obstacle", Supplies.BarrelFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.6._obstacle", Supplies.RisingBoxFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.7._obstacle", Supplies.VolcanoesFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.8._obstacle", Supplies.BeetleSlimeFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.9._obstacle", Supplies.GuanoFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.10._obstacle", Supplies.LavaLakeFields()), Supplies.MountainGuarantees(11, 6), new[] {
				// The hover box, the city's first obstacle, comes at least every third; the lava lake, which ends the race, not before
				// the eleventh (then overdue, it comes), the same when the races assist a player who failed three in a row.
				"_worldBuilder._obstacleGenerator._configsList._list.0._normalData.guaranteedCount#2",
				"_worldBuilder._obstacleGenerator._configsList._list.10._normalData.skipFirstTimes#10",
				"_worldBuilder._obstacleGenerator._configsList._list.10._assistedData.skipFirstTimes#10",
				"_worldBuilder._obstacleGenerator._configsList._list.10._assistedData.guaranteedCount#6" },
				// The mushroom juice: the stone the mushroomer's spear hits and two of its mushrooms, one of them shown (a placeholder).
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle",
					"._preset._mushroomsCountPercentRange.min#0.5",
					"._preset._mushroomsCountPercentRange.max#0.5",
					"._stoneSprite",
					"._spearTrigger+BoxCollider2D",
					"._spearTrigger._trigger=._spearTrigger.BoxCollider2D",
					"._spearTrigger.BoxCollider2D.isTrigger#True",
					"._mushrooms[2]._mushroomSprite",
					"._mushrooms[2]._collectableSprite",
					"._mushrooms[2]._popParticles",
					"._mushrooms[2]._preset._mushroomSprites[1]",
					"._mushrooms[2]._popAudio._source",
					"._mushrooms[2]._popAudio._container",
					"._mushrooms[2]._collectAudio._source",
					"._mushrooms[2]._collectAudio._container"), new[] {
				"_switcher._currentBiomeScene#KCL",
				"_switcher._nextBiomeScene#KCE",
				"_eventGateTrigger._prefab@/Prefabs:Transform" },
				// The KCE gate: its ground flat and 20 long, its stop zone's trigger, Chu's walk points ahead of it, its dialogues without lines (placeholders).
				Supplies.Under("_eventGateTrigger._prefab",
					"._animator",
					"._floaterPreset",
					"._segmentGenerator._path[1]",
					"._segmentGenerator._path.0.p1#10,0",
					"._segmentGenerator._path.0.p2#20,0",
					"._chuWalkLeftBorder",
					"._stopZone+BoxCollider2D",
					"._stopZone.BoxCollider2D.isTrigger#True",
					"._parallaxLayer",
					"._cameraBounds",
					"._preEntrancePoint.localPosition#3,0,0",
					"._entrancePoint.localPosition#4,0,0",
					"._chuTintMaterial",
					"._chuStartDialogue",
					"._chuSpolohDialogue",
					"._chuEntranceDialogue",
					"._broWalkAwayDialogue"))),
			// DDR: the battery quest's generator of power-ups (before the usual race's), the rain quest's counter of rains.
			new Supply(null, typeof(DDR_Manager), Supplies.Join(new[] { "_modificatorGenerator:DDR_ModificatorGenerator", "/RainQuest:DDR_RainQuest" },
				Supplies.kUsualRaceFields, Supplies.PassTriggers(), Supplies.Obstacles("RandomBoxObstacle:_obstacleType#StoneBox:_damagerType#StoneBox", "BonesPitObstacle", "CactusTotemObstacle",
				"QuickSandObstacle", "DesertBeetleObstacle"),
				Supplies.QuickSand(3), Supplies.DesertBeetle(4), new[] {
				"_switcher._currentBiomeScene#DDL" })),
			// SWR: the girlfriend quest's generator (before the usual race's).
			new Supply(null, typeof(SWR_Manager), Supplies.Join(new[] { "_worldBuilder._obstacleGenerator:SWR_ObstacleGenerator" }, Supplies.kUsualRaceFields, Supplies.CameraTrigger(), Supplies.PassTriggers(),
				Supplies.Obstacles("RandomBoxObstacle:_obstacleType#LogBox:_damagerType#LogBox", "GiftQuest", "ThornsPitObstacle", "SwampTotemObstacle",
				"SundewsObstacle", "PiranhasObstacle", "LianasObstacle", "LianaRisingBoxObstacle", "FlowersQuest", "MintQuest", "GirlfriendQuest"),
				Supplies.Sundews(4), Supplies.Piranhas(5), Supplies.Lianas(6), Supplies.LianaRisingBox(7), Supplies.FlowersQuest(8), Supplies.MintQuest(9), Supplies.GirlfriendQuest(10),
				// The gift tree: its trunk and two branches the gift's buckets hang on, each a trigger tagged as a quest obstacle (its
				// sprite's height a placeholder).
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle",
					"._trunk",
					"._preset",
					"._leftBranch._sprite",
					"._leftBranch._attachPoint",
					"._leftBranch+BoxCollider2D",
					"._leftBranch._collider=._leftBranch.BoxCollider2D",
					"._leftBranch.BoxCollider2D.isTrigger#True",
					"._leftBranch.gameObject.tag#QuestObstacle",
					"._leftBranch._sprite.size#0.32,0.2",
					"._leftBranch._spritesContainer",
					"._rightBranch._sprite",
					"._rightBranch._attachPoint",
					"._rightBranch+BoxCollider2D",
					"._rightBranch._collider=._rightBranch.BoxCollider2D",
					"._rightBranch.BoxCollider2D.isTrigger#True",
					"._rightBranch.gameObject.tag#QuestObstacle",
					"._rightBranch._sprite.size#0.32,0.2",
					"._rightBranch._spritesContainer",
					"._visibilityPoint"), new[] {
				"_switcher._currentBiomeScene#SWL" })),
			// Tutorial: the usual race's parts with the tutorial's own put first: its loader, which always loads the Tutorial
			// car (the car the advanced scenario drives, the one scenario that needs it), the obstacle and modificator
			// generators its scenario feeds, the stash reporting uses back to that generator, and the scenario's damage
			// reaction among the reaction controller's aspects, the obstacles and dialogues the scenario uses (its car's damage
			// states are the usual race's: its hit at its worst damage ends the free ride). It lands in the first biome.
			new Supply(null, typeof(Tutorial_Manager), Supplies.Join(new[]
			{
				"_vehicleLoader:TutorialVehicleLoader",
				"_vehicleLoader._vehicleContainer._vehicles._list:TutorialVehicleController[2]",
				"_worldBuilder._obstacleGenerator:TutorialObstacleGenerator",
				"_modificatorGenerator:TutorialModificatorGenerator",
				"_modificatorStash:TutorialModificatorStash._tutorialGenerator=_modificatorGenerator",
			},
				Supplies.kUsualRaceFields, Supplies.PassTriggers(), new[]
			{
				"_vehicleLoader._vehicleContainer._vehicles._list.0._carName#Tutorial",
				"_switcher._currentBiomeScene#NFL",
				"/RaceInventory._lives._lifePrefab._image",
				"_scenarioController:AdvancedTutorialScenarioController._dialoguePlayer=_dialoguePlayer",
				"_scenarioController._obstacleGenerator=_worldBuilder._obstacleGenerator",
				"_scenarioController._modificatorGenerator=_modificatorGenerator",
				"_scenarioController._damageReactionAspect",
				"_reactionController._aspects.0.aspect=_scenarioController._damageReactionAspect",
				// Its lines as the usual damage reaction's (one of Chu's, a placeholder key).
				"_scenarioController._damageReactionAspect._regularDialogues._list._list:Dialogue[1]",
				"_scenarioController._damageReactionAspect._regularDialogues._list._list.0._phrases._list[1]",
				"_scenarioController._damageReactionAspect._regularDialogues._list._list.0._phrases._list.0._speakerName#Chu",
				"_scenarioController._damageReactionAspect._regularDialogues._list._list.0._phrases._list.0._localizationKey#Race_UsualDamage",
				"_scenarioController._damageReactionAspect._specialDialogues",
				"_scenarioController._wolfController._phraseAwait",
				"_scenarioController._wolfController._animator",
				"_scenarioController._pointerSharedData",
				"_scenarioController._modificatorSharedData",
				"_scenarioController._audioMixer",
				"_scenarioController._wolfPresentationDialogue:Dialogue",
				"_scenarioController._wolfCruelLifeDialogue:Dialogue",
				"_scenarioController._wolfFreerideDialogue:Dialogue",
				// The four obstacles the scenario feeds (totem, snowdrift, ice pit, hill), prefabs under the race's holder of
				// prefabs, laid on the ground's path, with their pointers on their own parallax layer. Placeholders: each pool's
				// four copies, the totem's six parts, the colliders' unit boxes, the wolf's
				// dialogues without lines.
				"_worldBuilder._obstacleGenerator._configsList._list[4]._pathGenerator=_worldBuilder._surfacePathGenerator",
				"_worldBuilder._obstacleGenerator._configsList._list[4]._parent",
				"_worldBuilder._obstacleGenerator._configsList._list[4]._poolSize#4",
				"_worldBuilder._obstacleGenerator._configsList._list.0._obstacle:TutorialTotemObstacle@/Prefabs:Transform",
				// (The snowdrift's box made before the snowdrift, so that the box is the collider the snowdrift takes as its own.)
				"/TutorialSnowdrift:TutorialSnowdriftObstacle+BoxCollider2D@/Prefabs:Transform",
				"_worldBuilder._obstacleGenerator._configsList._list.1._obstacle=/TutorialSnowdrift",
				"_worldBuilder._obstacleGenerator._configsList._list.2._obstacle:TutorialIcePitObstacle@/Prefabs:Transform",
				"_worldBuilder._obstacleGenerator._configsList._list.3._obstacle:TutorialHillObstacle@/Prefabs:Transform",
				"/PointerLayer:WunderCameraParallaxLayer@_cameraParallax",
				"_cameraParallax._layers.0=/PointerLayer",
			},
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.0._obstacle", Supplies.TutorialObstacleFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle", Supplies.TutorialObstacleFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.2._obstacle", Supplies.TutorialObstacleFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.3._obstacle", Supplies.TutorialObstacleFields()),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.0._obstacle",
					"+BoxCollider2D",
					"._preset",
					"._partImpactAnimator",
					"._groundImpactAnimator",
					"._parts:WoodenTotemPart[6]+BoxCollider2D+SpriteRenderer",
					"._parts[6]._particles",
					"._collapseAudio",
					"._partsHitAudio",
					"._surfaceHitAudio"),
				Supplies.Rumble("_worldBuilder._obstacleGenerator._configsList._list.0._obstacle._vibrationPreset"),
				Supplies.Rumble("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle._vibrationPreset"),
				Supplies.Rumble("_worldBuilder._obstacleGenerator._configsList._list.2._obstacle._damager._vibrationPreset"),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.1._obstacle",
					".BoxCollider2D.isTrigger#True",
					"._sprite",
					"._particles",
					"._collapse"),
				// The ice pit and the hill lay a flat stretch of ground two long (a placeholder). The pit's trigger and
				// damager are a thin strip on the ground one before its stretch, where a car jumping at the pause is in the air.
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.2._obstacle",
					"+BoxCollider2D",
					".BoxCollider2D.isTrigger#True",
					".BoxCollider2D.size#0.5,0.1",
					".BoxCollider2D.offset#-1,0.05",
					"._sprite",
					"._damager+BoxCollider2D",
					"._damager.BoxCollider2D.isTrigger#True",
					"._damager.BoxCollider2D.size#0.5,0.1",
					"._damager.BoxCollider2D.offset#-1,0.05",
					"._damager._particles",
					"._hitAudio",
					"._segmentGenerator._path[1]",
					"._segmentGenerator._path.0.p1#1,0",
					"._segmentGenerator._path.0.p2#2,0"),
				Supplies.Under("_worldBuilder._obstacleGenerator._configsList._list.3._obstacle", Supplies.HillFields()),
				Supplies.Under("_vehicleLoader._vehicleContainer._vehicles._list.0._modificatorController",
					"+ModificatorHolderDispatcher._persistentModificators:BoosterModificator[3]._config",
					"._persistentModificators.1:BumperModificator",
					"._persistentModificators.2:JumperModificator._config",
					// A jump over an ice pit (a placeholder).
					"._persistentModificators.2._config._velocity#0.9,6",
					"._persistentModificators.2._backWheel",
					"._persistentModificators.2._frontWheel",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list[3]",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.0.type#Booster",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.0.prefab:BoosterModificatorHolder._animator",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.0.prefab._usageAudio",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.type#Bumper",
					// The bumper's box, tagged as a bumper, which its animation switches on while in use (its clip "Use").
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab:BumperModificatorHolder+Animator+BoxCollider2D",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab._animator=.ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab.Animator",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab.Animator.runtimeAnimatorController.animationClips[1]",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab.Animator.runtimeAnimatorController.animationClips.0.name#Use",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab.Animator.runtimeAnimatorController.animationClips.0.enables.0#BoxCollider2D",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab.BoxCollider2D.isTrigger#True",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab.BoxCollider2D.enabled#False",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab.gameObject.tag#Bumper",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab.transform.localPosition#1,0,0",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.1.prefab._usageAudio",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.2.type#Jumper",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.2.prefab:JumperModificatorHolder._animator",
					".ModificatorHolderDispatcher._holderPrefabs._holders._list.2.prefab._usageAudio"),
				// The power-ups the scenario feeds into the slots (bumper, jumper, booster), each with its icon prefab the
				// slots pool, each slot's highlight pressing the slot's button (the typed Use) and leading to the next slot
				// (DPad_Down/DPad_Up; the order is a placeholder).
				new[]
				{
					"/Slots._slots[3]._button+Image",
					"/Slots._slots.0._backlight._button=/Slots._slots.0._button",
					"/Slots._slots.1._backlight._button=/Slots._slots.1._button",
					"/Slots._slots.2._backlight._button=/Slots._slots.2._button",
					"/Slots._slots.0._backlight._route.m_Down=/Slots._slots.1._backlight",
					"/Slots._slots.1._backlight._route.m_Down=/Slots._slots.2._backlight",
					"/Slots._slots.1._backlight._route.m_Up=/Slots._slots.0._backlight",
					"/Slots._slots.2._backlight._route.m_Up=/Slots._slots.1._backlight",
					"/Slots._container._values:UIModificatorController[3]+RectTransform",
					"/Slots._container._values:UIModificatorController[3]._config",
					"/Slots._container._values:UIModificatorController[3]._icon",
					"/Slots._container._values:UIModificatorController[3]._back",
					"/Slots._container._values:UIModificatorController[3]._usualFrame+RectTransform",
					"/Slots._container._values:UIModificatorController[3]._activeFrame+RectTransform",
					"/Slots._container._values:UIModificatorController[3]._activeGlow+RectTransform",
					"/Slots._container._values:UIModificatorController[3]._framesGroup",
					"/Slots._container._values:UIModificatorController[3]._commonGroup",
					"/Slots._container._values.0._name#Bumper",
					"/Slots._container._values.1._name#Jumper",
					"/Slots._container._values.2._name#Booster",
				})),
		};
	}
}
