// The Night Forest's and Winter Forest's own obstacles and quest obstacles (their race entries in Supplies.Races.cs name
// them in their obstacle generator's list and take these fields), in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private const string kForestConfigs = "_worldBuilder._obstacleGenerator._configsList._list.";

		// NFR's configs 4 to 7: the falling tree, the hill, the dead tree and the sapling; and the mushroom quest's counter.
		private static string[] NightForestObstacles()
		{
			return Supplies.Join(
				// The falling tree: the car's body in its box fells it (no fall clip: at once) onto the track ahead, its trunk
				// (four high, a placeholder) hitting the car's body once.
				Supplies.Under(kForestConfigs + "4._obstacle",
					"._trigger=.BoxCollider2D",
					"._preset",
					"._damager+BoxCollider2D",
					"._damager._collider=._damager.BoxCollider2D",
					"._damager.BoxCollider2D.isTrigger#True",
					"._damager.BoxCollider2D.size#0.5,4",
					"._damager.BoxCollider2D.offset#0,2",
					"._damager.transform.localPosition#0,0.5,0",
					"._damager.gameObject.tag#Damager",
					"._damager._animator",
					"._damager._fallAudio",
					"._damager._leaves",
					"._damager._snow"),
				// The hill: its stretch of ground (flat, two long: a placeholder); the car's body entering its first trigger cuts
				// the engine (slowing to a stop over 8 s, a placeholder long enough on the flat), leaving the second (two on)
				// restarts it.
				Supplies.Under(kForestConfigs + "5._obstacle", Supplies.With(Supplies.HillFields(),
					"._engineCutTrigger._decelerationDuration#8",
					"._engineRestartTrigger.transform.localPosition#2,0,0")),
				// The dead tree: its chop trigger, a trunk four high on the axe's ray's layer, tagged as a quest obstacle; its
				// falling copy on the race's dead trees layer.
				Supplies.Under(kForestConfigs + "6._obstacle",
					"._preset",
					"._visibilityPoint",
					"._chopTrigger+BoxCollider2D",
					"._chopTrigger._owner=" + kForestConfigs + "6._obstacle",
					"._chopTrigger.BoxCollider2D.isTrigger#True",
					"._chopTrigger.BoxCollider2D.size#0.5,4",
					"._chopTrigger.BoxCollider2D.offset#0,2",
					"._chopTrigger.gameObject.tag#QuestObstacle",
					"._chopTrigger.gameObject.layer#9",
					"._fallingCopy._parallaxLayerKey#DeadTrees",
					"._fallingCopy._animator",
					"._fallingCopy._fallAudio",
					"._animator",
					"._mark",
					"._leftBranch",
					"._rightBranch"),
				// The sapling: its stretch of ground (flat, two long), two fireflies (a placeholder count) the sapling power-up's
				// shot goes for while the sapling is in view.
				Supplies.Under(kForestConfigs + "7._obstacle",
					"._segmentGenerator._path[1]",
					"._segmentGenerator._path.0.p1#1,0",
					"._segmentGenerator._path.0.p2#2,0",
					"._preset._fireflies._prefab",
					"._preset._fireflies._count#2",
					"._saplingAnimator",
					"._fireflyRoot",
					"._target",
					"._visibilityPointLeft",
					"._visibilityPointRight.localPosition#2,0,0",
					"._performAudio"),
				new[]
				{
					// The mushroom quest's counter, in the scene (it removes itself unless the mushrooms are the main quest).
					"/MushroomQuest:MushroomQuestController",
					// The falling dead trees' parallax layer (its factor a placeholder).
					"/DeadTrees:WunderCameraParallaxLayer@_cameraParallax",
					"/DeadTrees:WunderCameraParallaxLayer._factor#0.8,1",
					"_cameraParallax._layers.0=/DeadTrees",
				});
		}

		// WFR's configs 3 to 7: the ice lake, the sleeper, the snowman, the hare and the blueberry (the side quest); the crow's
		// tutorial of the sleepers; the rocks of the WFE challenge's own obstacle generator.
		private static string[] WinterForestObstacles()
		{
			return Supplies.Join(
				// The ice lake: its length the preset's, its ground a flat slope down and up round a middle (placeholders); its box
				// freezes a vulnerable car's body (the permanent lake damage: the car slides to a stop and is stuck).
				Supplies.Under(kForestConfigs + "3._obstacle", Supplies.With(Supplies.LakeFields(),
					"._vehicleTrigger+BoxCollider2D",
					"._vehicleTrigger._collider=._vehicleTrigger.BoxCollider2D",
					"._vehicleTrigger.BoxCollider2D.isTrigger#True",
					"._segmentGeneratorProto._beginSlope._path[1]",
					"._segmentGeneratorProto._beginSlope._path.0.p1#0.5,0",
					"._segmentGeneratorProto._beginSlope._path.0.p2#1,0",
					"._segmentGeneratorProto._middleProto:SimpleSlopeSegmentGenerator",
					"._segmentGeneratorProto._endSlopeProto._path[1]",
					"._segmentGeneratorProto._endSlopeProto._path.0.p1#0.5,0",
					"._segmentGeneratorProto._endSlopeProto._path.0.p2#1,0",
					"._rainGlow._rainGlowSprite",
					"._bubbles+ParticleSystem+ParticleSystemRenderer")),
				// The sleeper: one sleeper (a placeholder count), woken by the horn once the crow's tutorial is done; the box
				// the car's body meets begins that tutorial the first time.
				Supplies.Under(kForestConfigs + "4._obstacle",
					"._trigger=.BoxCollider2D",
					"._sleepers[1]._animator",
					"._sleepers[1]._audioPlayer._source",
					"._sleepers[1]._audioPlayer._container",
					"._achievement",
					"._sharedData"),
				// The snowman: one snowman (a placeholder count) the bat's ray meets on the ray's layer.
				Supplies.Under(kForestConfigs + "5._obstacle",
					"._preset",
					"._trigger=.BoxCollider2D",
					".gameObject.tag#QuestObstacle",
					".gameObject.layer#9",
					".BoxCollider2D.size#1,3",
					".BoxCollider2D.offset#0,1.5",
					"._snowmen[1]._owner=" + kForestConfigs + "5._obstacle",
					"._snowmen[1]._sprite",
					"._snowmen[1]._splash"),
				// The hare: the car's body in its box sets it running (its clip "Run" a second long, whose end lets it go: a
				// placeholder) at the preset's share of the car's speed, on its own body with no gravity (it runs level); the car
				// catching up with it is the step.
				Supplies.Under(kForestConfigs + "6._obstacle",
					"._preset",
					"._trigger=.BoxCollider2D",
					"._hare+Animator+Rigidbody2D+CircleCollider2D",
					"._hare._animator=._hare.Animator",
					"._hare.Animator.runtimeAnimatorController.animationClips[1]",
					"._hare.Animator.runtimeAnimatorController.animationClips.0.name#Run",
					"._hare.Animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_ReactEnd",
					"._hare._body=._hare.Rigidbody2D",
					"._hare.Rigidbody2D.gravityScale#0",
					"._hare._collider=._hare.CircleCollider2D",
					"._hare.CircleCollider2D.isTrigger#True",
					"._hare._rotationRoot",
					"._hare._positionRoot",
					"._hare._screamPlayer._source",
					"._hare._screamPlayer._container",
					"._hare._carrot+Rigidbody2D",
					"._hare._carrot._body=._hare._carrot.Rigidbody2D",
					"._hare._carrot._sprite",
					"._hare._vehicleTrigger+BoxCollider2D",
					"._hare._vehicleTrigger._trigger=._hare._vehicleTrigger.BoxCollider2D",
					"._hare._vehicleTrigger.BoxCollider2D.isTrigger#True"),
				// The blueberry: the car's collectable taker picks it.
				Supplies.Under(kForestConfigs + "7._obstacle",
					"._preset",
					"._collider=.BoxCollider2D",
					"._berry",
					"._audio",
					"._splash"),
				new[]
				{
					// The crow's tutorial, shown with the sleepers the main quest: its one line's event (the crow's, an empty text,
					// in its bubble among the race's bubbles) lets the horn wake the sleepers; the sleepers' shared data is the
					// tutorial's.
					// (Chu's bubble's animator and voice, which the tutorial keeps going while the race stops.)
					"_vehicleLoader._driverLoader._drivers._chuSpeechBubbleHolderPrefab._speechBubble+Animator",
					"_vehicleLoader._driverLoader._drivers._chuDriverPrefab._speaker._audioSource",
					"_sleeperQuest._crowTutorial._sharedData=" + kForestConfigs + "4._obstacle._sharedData",
					"_sleeperQuest._crowTutorial._crow",
					"_sleeperQuest._crowTutorial._crowSpeechBubble",
					"_sleeperQuest._crowTutorial._crowSpeaker._speakerName#Crow",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble:SimpleTextSpeechBubble@_speechBubbleRoot",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._positioner:SideSpeechBubblePositioner+RectTransform",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._canvasGroup",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._localizableTarget",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._positioner._frame",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._positioner._bubbleTransform",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._positioner._upArrow",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._positioner._downArrow",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._positioner._leftArrow",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._positioner._rightArrow",
					"_sleeperQuest._crowTutorial._crowSpeaker._speechBubble._positioner.gameObject.SetActive#False",
					"_sleeperQuest._crowTutorial._unscaledMixerGroup",
					"_sleeperQuest._crowTutorial._usualCrowTip:CrowImageTip",
					"_sleeperQuest._crowTutorial._specialCrowTip",
					"_sleeperQuest._crowTutorial._eventBindings._list[1]._event:CommonUnnamedDialogueEvent",
					"_sleeperQuest._crowTutorial._eventBindings._list.0._action.AddPersistentListener=_sleeperQuest._crowTutorial.Callback_WaitHorn",
					"_sleeperQuest._crowTutorial._dialogue:Dialogue._phrases._list[1]._speakerName#Crow",
					"_sleeperQuest._crowTutorial._dialogue._phrases._list.0._localizationKey#Race_CrowHorn",
					"_sleeperQuest._crowTutorial._dialogue._phrases._list.0._event=_sleeperQuest._crowTutorial._eventBindings._list.0._event",
					// The WFE challenge's rocks (its generator, among the world builder's other generators, laying them once the
					// challenge runs): the car's body meeting the rock's box tells the challenge; its damager hits the body once.
					"_eventController._rockObstacleGenerator._configsList._list[1]._obstacle:RockObstacle+BoxCollider2D@/Prefabs:Transform",
					"_eventController._rockObstacleGenerator._configsList._list.0._pathGenerator=_worldBuilder._surfacePathGenerator",
					"_eventController._rockObstacleGenerator._configsList._list.0._parent",
					"_eventController._rockObstacleGenerator._configsList._list.0._poolSize#4",
					// (The challenge's slope and landscape, its bang and its lines, without text: placeholders.)
					"_eventController._surfaceGeneratorPrototype:SimpleSlopeSegmentGenerator",
					"_eventController._landscapeGeneratorPrototype",
					"_eventController._bangAudio",
					"_eventController._bangParticles",
					"_eventController._bangParticlesRoot",
					"_eventController._fallDialogue0:Dialogue",
					"_eventController._fallDialogue1:Dialogue",
					"_eventController._rockDialogue0:Dialogue",
					"_eventController._rockDialogue1:Dialogue",
					// (The race's music, which the challenge stops.)
					"_audioController:UsualRaceAudioContoller._ambience",
					"_audioController._ostLoop",
					"_audioController._ostEnd",
					"_audioController._raceMixer",
					"_worldBuilder._otherPersistentGenerators[1]",
					"_worldBuilder._otherPersistentGenerators.0=_eventController._rockObstacleGenerator",
				},
				Supplies.Under("_eventController._rockObstacleGenerator._configsList._list.0._obstacle", Supplies.ObstacleFields("RockObstacle")),
				Supplies.Under("_eventController._rockObstacleGenerator._configsList._list.0._obstacle",
					"._trigger=.BoxCollider2D",
					"._preset",
					"._damager+BoxCollider2D",
					"._damager._collider=._damager.BoxCollider2D",
					"._damager.BoxCollider2D.isTrigger#True",
					"._damager.gameObject.tag#Damager",
					"._hitParticles",
					"._vehicleHitAudio"));
		}
	}
}
