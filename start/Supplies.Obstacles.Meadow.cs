// The heavier obstacles and the quest obstacles of the Green Forest (GFR) and the Steppe (STR) races, in the table syntax of
// Supplies.cs: each a method giving an obstacle prefab's own fields (under the path of its config's obstacle). Sounds are
// players with a blank source, clips, sprites and animators blank placeholders, presets at their defaults but where said.
namespace Start
{
	public static partial class Supplies
	{
		// A sound player of a field typed as the abstract player: the pitch player, its source blank.
		private static string Sound(string field)
		{
			return field + ":RandomPitchAudioClipPlayer._source";
		}

		// The fence (GF, ST): stakes and laths along its random length, vegetables on the ground before it (each a damager
		// trigger whose hit disarms them all and fails the fence: STE's gate reads that hit as a fence crash) and
		// scarecrows. The stake and lath prefabs lie under the scene's holder of prefabs; one vegetable and one scarecrow
		// prefab, each on its own trigger.
		private static string[] FenceFields()
		{
			return new[]
			{
				"._fenceBuilder",
				"._fenceBuilder._stakePrefab@/Prefabs:Transform",
				"._fenceBuilder._stakePrefab._body",
				"._fenceBuilder._stakePrefab._trigger+BoxCollider2D",
				"._fenceBuilder._stakePrefab._trigger._trigger=._fenceBuilder._stakePrefab._trigger.BoxCollider2D",
				"._fenceBuilder._stakePrefab._trigger.BoxCollider2D.isTrigger#True",
				Supplies.Sound("._fenceBuilder._stakePrefab._hitAudioPlayer"),
				"._fenceBuilder._lathPrefab@/Prefabs:Transform",
				"._fenceBuilder._lathPrefab._body",
				"._fenceBuilder._lathPrefab._sprite",
				"._vegetableBuilder",
				"._scarecrowBuilder",
				"._preset._vegetablePrefabs[1]+BoxCollider2D",
				"._preset._vegetablePrefabs.0._collider=._preset._vegetablePrefabs.0.BoxCollider2D",
				"._preset._vegetablePrefabs.0.BoxCollider2D.isTrigger#True",
				"._preset._vegetablePrefabs.0.gameObject.tag#Damager",
				"._preset._vegetablePrefabs.0._vehicleTrigger+BoxCollider2D",
				"._preset._vegetablePrefabs.0._vehicleTrigger.BoxCollider2D.isTrigger#True",
				// One vegetable a unit of the fence (a placeholder): the pool's fifteen are enough for the fences in sight.
				"._preset._vegetablePrefabs.0._area#1",
				"._preset._vegetablePrefabs.0._view",
				Supplies.Sound("._preset._vegetablePrefabs.0._smashAudio"),
				"._preset._vegetablePrefabs.0._smashParticles",
				"._preset._vegetablePrefabs.0._viewGroup",
				"._preset._vegetablePrefabs.0._smashGroup",
				"._preset._scarecrowPrefabs[1]+BoxCollider2D",
				"._preset._scarecrowPrefabs.0._trigger=._preset._scarecrowPrefabs.0.BoxCollider2D",
				"._preset._scarecrowPrefabs.0.BoxCollider2D.isTrigger#True",
				"._preset._scarecrowPrefabs.0._animator",
				"._preset._scarecrowPrefabs.0._head",
				"._preset._scarecrowPrefabs.0._hands",
				"._preset._scarecrowPrefabs.0._body",
				Supplies.Sound("._preset._scarecrowPrefabs.0._squeakAudio"),
			};
		}

		// The hedgehogs (GF): a row of hedgehogs running back along the ground (the pool's prefab under the scene's holder of
		// prefabs, a damager trigger each), the first one's trigger stopping them when the car's body reaches it.
		private static string[] HedgehogsFields()
		{
			return new[]
			{
				"._prefab+BoxCollider2D@/Prefabs:Transform",
				"._prefab._collider=._prefab.BoxCollider2D",
				"._prefab.BoxCollider2D.isTrigger#True",
				"._prefab.gameObject.tag#Damager",
				"._prefab._animator",
				"._prefab._vehicleTrigger+BoxCollider2D",
				"._prefab._vehicleTrigger._trigger=._prefab._vehicleTrigger.BoxCollider2D",
				"._prefab._vehicleTrigger.BoxCollider2D.isTrigger#True",
				Supplies.Sound("._prefab._hitAudio"),
				Supplies.Sound("._prefab._hopAudio"),
				"._preset",
				"._trigger+BoxCollider2D",
				"._trigger._trigger=._trigger.BoxCollider2D",
				"._trigger.BoxCollider2D.isTrigger#True",
				"._hedgehogsRoot",
			};
		}

		// The big goat (ST): the car's body entering its wake trigger (4 before it, a placeholder) wakes it; its animator's
		// clips (1 s) lead from the wake to the jump ahead of the car and the landing (from the jump), whose events set it
		// running (its body simulated then); the car's body meeting its damager trigger takes a damage and sends it into its
		// salto, whose state tells it it flies: the ground it meets then lands it, its body no longer simulated.
		private static string[] BigGoatFields()
		{
			return Supplies.Join(new[]
			{
				"._trigger+BoxCollider2D",
				"._trigger._trigger=._trigger.BoxCollider2D",
				"._trigger.BoxCollider2D.isTrigger#True",
				"._trigger.transform.localPosition#-4,0,0",
				"._movableController+Animator+Rigidbody2D+CircleCollider2D",
				"._movableController._animator=._movableController.Animator",
				"._movableController._body=._movableController.Rigidbody2D",
				"._movableController._collider=._movableController.CircleCollider2D",
				"._movableController.Animator.runtimeAnimatorController.animationClips[4]",
				"._movableController.Animator.runtimeAnimatorController.animationClips.0.name#Awake",
				"._movableController.Animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_Awake",
				"._movableController.Animator.runtimeAnimatorController.animationClips.1.name#Jump",
				"._movableController.Animator.runtimeAnimatorController.animationClips.1.events.0#AnimEvent_JumpStart",
				"._movableController.Animator.runtimeAnimatorController.animationClips.2.name#Land",
				"._movableController.Animator.runtimeAnimatorController.animationClips.2.events.0#AnimEvent_JumpFinish",
				"._movableController.Animator.runtimeAnimatorController.animationClips.2.from#Jump",
				"._movableController.Animator.runtimeAnimatorController.animationClips.3.name#Salto",
				"._movableController.Animator.runtimeAnimatorController.animationClips.3.behaviours.0:StateSubscribersAnimatorBehaviour",
				"._movableController._hitParticles",
				"._movableController._vehicleTrigger+BoxCollider2D",
				"._movableController._vehicleTrigger._trigger=._movableController._vehicleTrigger.BoxCollider2D",
				"._movableController._vehicleTrigger.BoxCollider2D.isTrigger#True",
				"._movableController._vehicleTrigger.gameObject.tag#Damager",
				"._movableController._positionRoot",
				"._movableController._rotationRoot",
				"._movableController._preset",
				"._movableController._stepAudioPlayer._source",
				"._movableController._stepAudioPlayer._container",
				"._movableController._attackAudioPlayer._source",
				"._movableController._attackAudioPlayer._container",
				"._movableController._jumpAudioSource",
				"._movableController._hitAudioSource",
				"._preset",
			}, Supplies.Rumble("._movableController._vibrationPreset"));
		}

		// The sleeping bear (GF_BearHouses): a flat stretch of ground two long under the bear (a placeholder), the gong before
		// it, whose trigger the car's collectable taker meets: the gong rings and the bear wakes, a step of the quest.
		private static string[] SleepingBearFields()
		{
			return new[]
			{
				"._visibilityPoint",
				"._bearRoot",
				"._gongRoot",
				"._bearAnimator",
				"._gongAnimator",
				"._gongTrigger+BoxCollider2D",
				"._gongTrigger._trigger=._gongTrigger.BoxCollider2D",
				"._gongTrigger.BoxCollider2D.isTrigger#True",
				Supplies.Sound("._gongAudio"),
				Supplies.Sound("._bearAudio"),
				"._segmentGenerator._path[1]",
				"._segmentGenerator._path.0.p1#1,0",
				"._segmentGenerator._path.0.p2#2,0",
				"._rings",
				"._achievement._key#GF_BearPhoto",
			};
		}

		// The hare (GF_Hares): the car's body entering the quest's box sets the hare running ahead of it (its run clip's event
		// starts the run); the brush's paint meeting its brush trigger paints it, a step of the quest.
		private static string[] HarePaintFields()
		{
			return new[]
			{
				"._trigger=.BoxCollider2D",
				// The hare sees the car coming from two before it (a placeholder), where the car's brush reaches it.
				".BoxCollider2D.size#3,2",
				".BoxCollider2D.offset#-1,1",
				"._preset",
				"._hare+Animator+Rigidbody2D+CircleCollider2D",
				"._hare._animator=._hare.Animator",
				"._hare._body=._hare.Rigidbody2D",
				"._hare._collider=._hare.CircleCollider2D",
				// Its body runs along by its velocity, passing through the car (the stand-in meets every layer with every other).
				"._hare.CircleCollider2D.isTrigger#True",
				"._hare.Rigidbody2D.bodyType#Kinematic",
				"._hare.Animator.runtimeAnimatorController.animationClips[1]",
				"._hare.Animator.runtimeAnimatorController.animationClips.0.name#Run",
				"._hare.Animator.runtimeAnimatorController.animationClips.0.events.0#AnimEvent_ReactEnd",
				"._hare._sprite",
				"._hare._paintParticles",
				"._hare._rotationRoot",
				"._hare._positionRoot",
				"._hare._screamPlayer._source",
				"._hare._screamPlayer._container",
				"._hare._brushTrigger+BoxCollider2D",
				"._hare._brushTrigger._trigger=._hare._brushTrigger.BoxCollider2D",
				"._hare._brushTrigger.BoxCollider2D.isTrigger#True",
				// The brush's ray finds it as a quest obstacle on the special obstacles' layer (20); wider than the car's trigger.
				"._hare._brushTrigger.gameObject.tag#QuestObstacle",
				"._hare._brushTrigger.gameObject.layer#20",
				"._hare._brushTrigger.BoxCollider2D.size#3,2",
				"._hare._vehicleTrigger+BoxCollider2D",
				"._hare._vehicleTrigger._trigger=._hare._vehicleTrigger.BoxCollider2D",
				"._hare._vehicleTrigger.BoxCollider2D.isTrigger#True",
			};
		}

		// The fawn (GF_Fawns): the carrot power-up feeds it while it is in sight, a step of the quest; the car's body meeting its
		// trigger first makes it hide.
		private static string[] FawnCarrotFields()
		{
			return new[]
			{
				"._vehicleTrigger+BoxCollider2D",
				"._vehicleTrigger._trigger=._vehicleTrigger.BoxCollider2D",
				"._vehicleTrigger.BoxCollider2D.isTrigger#True",
				"._animator",
				"._target",
				"._eatAudio",
				"._hideAudio",
			};
		}

		// The billboards (ST_Billboards), as config i of STR's obstacle generator: the car's body meeting the transformer's trigger
		// takes the wire's end along; ahead the wire's socket is laid on the ground, and the wire's connector (at the wire's end,
		// on a kinematic body of its own) meeting it connects the wire, a step of the quest, and lights a billboard of STR's
		// pool. The car's body passing the socket unconnected (its miss trigger one after it) tears the wire.
		private static string[] BillboardsFields(int i)
		{
			string at = "_worldBuilder._obstacleGenerator._configsList._list." + i + "._obstacle";
			return Supplies.Join(Supplies.Under(at,
				"._transformerTrigger+BoxCollider2D",
				"._transformerTrigger._trigger=._transformerTrigger.BoxCollider2D",
				"._transformerTrigger.BoxCollider2D.isTrigger#True",
				"._transformer._animator",
				"._wire._preset",
				"._wire._spline._lineRenderer",
				"._wire._spline._pointsRoot",
				"._wire._begin",
				"._wire._end",
				"._socket+BoxCollider2D",
				"._socket._trigger=._socket.BoxCollider2D",
				"._socket.BoxCollider2D.isTrigger#True",
				"._socket._connectionPoint",
				"._socket._animator",
				"._socket._missTrigger+BoxCollider2D",
				"._socket._missTrigger._trigger=._socket._missTrigger.BoxCollider2D",
				"._socket._missTrigger.BoxCollider2D.isTrigger#True",
				"._socket._missTrigger.transform.localPosition#1,0,0",
				"._preset",
				Supplies.Sound("._wireTearAudio")), new[]
			{
				at + "._connector+BoxCollider2D+Rigidbody2D@" + at + "._wire._end",
				at + "._connector._trigger=" + at + "._connector.BoxCollider2D",
				at + "._connector.BoxCollider2D.isTrigger#True",
				at + "._connector.Rigidbody2D.bodyType#Kinematic",
				at + "._connector.gameObject.tag#BillboardsWireConnector",
				// STR's billboards: one, on the ground's path, back in the pool once its recycler slave meets the recycler behind the camera.
				"_billboardsRoot",
				"_billboardsPathGenerator=_worldBuilder._surfacePathGenerator",
				"_billboardsPreset._billboards:BillboardsSingleBillboard[1]._animator",
				"_billboardsPreset._billboards.0._recyclerSlave+BoxCollider2D",
				"_billboardsPreset._billboards.0._recyclerSlave.BoxCollider2D.isTrigger#True",
			});
		}

		// The hat (ST_Hat), as config i of STR's obstacle generator: it flies its paths by the driver, kept above the ground,
		// one unreachable path (4 above the ground) then a reachable one, each way the wind blows (forward, "InYourButt", and
		// back, "InYourFace"); on a reachable one it meets the car's collectable taker, which takes it, a step of the quest.
		// Placeholders: the paths (20 long, at the driver's ground, the hat 100 below it), the path speed 10, one unreachable
		// path in a row.
		private static string[] HatFields(int i)
		{
			string at = "_worldBuilder._obstacleGenerator._configsList._list." + i + "._obstacle";
			string[] entries = Supplies.Join(Supplies.Under(at,
				"._animator",
				"._trail",
				"._positionRoot",
				"._visibleObject",
				"._debugTakeIndicator",
				"._preset._pathSpeed#10",
				// A take performs the quest (the preset's own default only flashes the debug indicator).
				"._preset.isDebugCapture#False",
				"._preset._unreachablePathsInRaw#1"), new[]
			{
				at + "._groundAvoidanceRoot@" + at + "._positionRoot",
				at + "._rotationRoot@" + at + "._groundAvoidanceRoot",
				at + "._trigger+BoxCollider2D@" + at + "._rotationRoot",
				at + "._trigger._trigger=" + at + "._trigger.BoxCollider2D",
				at + "._trigger.BoxCollider2D.isTrigger#True",
			});
			string[][] paths =
			{
				new[] { "Reachable", "-10,100,0", "10,100,0" },
				new[] { "Unreachable", "-10,104,0", "10,104,0" },
				new[] { "Reachable", "10,100,0", "-10,100,0" },
				new[] { "Unreachable", "10,104,0", "-10,104,0" },
			};
			for (int p = 0; p < paths.Length; p++)
			{
				string path = "/HatPath" + p + ":HatPath";
				entries = Supplies.With(entries,
					path + "@" + at,
					path + "._type#" + paths[p][0],
					"/HatPoint" + p + "a:HatPathPoint@" + path,
					"/HatPoint" + p + "a:HatPathPoint.transform.localPosition#" + paths[p][1],
					"/HatPoint" + p + "b:HatPathPoint@" + path,
					"/HatPoint" + p + "b:HatPathPoint.transform.localPosition#" + paths[p][2]);
			}
			return entries;
		}

		// The pants (ST_Pants), as config i of STR's obstacle generator (one pooled: each copy's scene binds its events to the
		// race's dialogue player): once queued by the generator, a crash lays it (past Chu's slide) and its scene takes the
		// crash's fail over: Chu stands up, walks into its stop zone, on to the witchdoctor (8 into its flat ground, 20 long)
		// and his drum presentation; the drum dialogue's one line (Chu's, empty) performs the quest, a step, and the race goes
		// back to STL. Placeholders: the places, the lineless dialogues, the blank animators and sounds.
		private static string[] PantsFields(int i)
		{
			string at = "_worldBuilder._obstacleGenerator._configsList._list." + i;
			return Supplies.Join(new[] { at + "._poolSize#1", at + "._normalData.skipFirstTimes#1" }, Supplies.Under(at + "._obstacle",
				"._controller._segmentGenerator._path[1]",
				"._controller._segmentGenerator._path.0.p1#10,0",
				"._controller._segmentGenerator._path.0.p2#20,0",
				"._controller._pants._animator",
				"._controller._witchdoctor._pants=._controller._pants",
				"._controller._witchdoctor._animator",
				"._controller._witchdoctor._singAudio",
				"._controller._witchdoctor._drumAudio",
				"._controller._witchdoctor._mushroomSharedData",
				"._controller._drumPresentationPrefab@/Prefabs:Transform",
				// The drum presentation's animator on its own GameObject: its Run state (1 s) tells it its start on entering and
				// its stop on leaving for Idle.
				"._controller._drumPresentationPrefab+Animator",
				"._controller._drumPresentationPrefab._animator=._controller._drumPresentationPrefab.Animator",
				"._controller._drumPresentationPrefab._animator.runtimeAnimatorController.animationClips[2]",
				"._controller._drumPresentationPrefab._animator.runtimeAnimatorController.animationClips.0.name#Idle",
				"._controller._drumPresentationPrefab._animator.runtimeAnimatorController.animationClips.0.isDefault#True",
				"._controller._drumPresentationPrefab._animator.runtimeAnimatorController.animationClips.1.name#Run",
				"._controller._drumPresentationPrefab._animator.runtimeAnimatorController.animationClips.1.next#Idle",
				"._controller._drumPresentationPrefab._animator.runtimeAnimatorController.animationClips.1.behaviours.0:StateSubscribersAnimatorBehaviour",
				"._controller._chuWalkLeftBorderMaxOffset",
				"._controller._chuWalkLeftBorder",
				"._controller._chuWitchdoctorPoint.localPosition#8,0,0",
				"._controller._floaterPreset",
				"._controller._cameraBounds",
				"._controller._cameraWitchdoctorPoint",
				"._controller._stopZone+BoxCollider2D",
				"._controller._stopZone.BoxCollider2D.isTrigger#True",
				"._controller._followerModifier",
				"._controller._witchdoctorSpeechBubble",
				"._controller._witchdoctorSpeaker._speakerName#WitchDoctor",
				"._controller._eventBindings._list[1]._event:CommonUnnamedDialogueEvent",
				"._controller._eventBindings._list.0._action.AddPersistentListener=.Perform",
				"._controller._broWalkAwayDialogue",
				"._controller._hearSoundsDialogue",
				"._controller._findPantsDialogue",
				"._controller._witchdoctorPantsDialogue",
				"._controller._witchdoctorDrumDialogue._phrases._list[1]",
				"._controller._witchdoctorDrumDialogue._phrases._list.0._event=._controller._eventBindings._list.0._event"));
		}
	}
}
