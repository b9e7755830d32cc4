// The own fields of the Dusty Desert's and the Swamp's obstacles and quest obstacles (config i of the race's obstacle
// generator), in the table syntax of Supplies.cs. Sizes, places and counts are placeholders: a stretch of ground two
// long where the obstacle lays one, unit boxes elsewhere, the presets' own values unless said.
namespace Start
{
	public static partial class Supplies
	{
		private static string ObstacleAt(int i)
		{
			return "_worldBuilder._obstacleGenerator._configsList._list." + i + "._obstacle";
		}

		// The quick sand: a flat stretch two long, its own box the sand that slows the car to a stop, its vehicle trigger
		// (the sand or, for an invulnerable car, a solid surface) and its damager (on once the car is stuck) over the stretch.
		private static string[] QuickSand(int i)
		{
			return Supplies.Under(Supplies.ObstacleAt(i),
				".BoxCollider2D.size#2,1",
				".BoxCollider2D.offset#1,0.5",
				"._triggerCollider=.BoxCollider2D",
				"._segmentGenerator._path[1]",
				"._segmentGenerator._path.0.p1#1,0",
				"._segmentGenerator._path.0.p2#2,0",
				"._preset",
				"._damager+BoxCollider2D",
				"._damager._collider=._damager.BoxCollider2D",
				"._damager.BoxCollider2D.isTrigger#True",
				"._damager.BoxCollider2D.size#2,1",
				"._damager.BoxCollider2D.offset#1,0.5",
				"._damager.gameObject.tag#Damager",
				"._vehicleTrigger+BoxCollider2D",
				"._vehicleTrigger._collider=._vehicleTrigger.BoxCollider2D",
				"._vehicleTrigger.BoxCollider2D.isTrigger#True",
				"._vehicleTrigger.BoxCollider2D.size#2,1",
				"._vehicleTrigger.BoxCollider2D.offset#1,0.5",
				"._surfaceCollider:BoxCollider2D.size#2,0.1",
				"._surfaceCollider.offset#1,-0.05",
				"._surfaceCollider.enabled#False",
				"._surfaceCollider.gameObject.tag#Surface",
				"._particleSystem",
				"._stuckAudio");
		}

		// The desert beetle: its own box the running beetle's damager, a second (circle) one the flying beetle's; its vehicle
		// trigger two before it (a flying beetle swaps its damagers before the car meets it), its chase trigger four before it;
		// the hero damager a trigger half a unit before it (the car meets it, not the flying circle, first).
		private static string[] DesertBeetle(int i)
		{
			return Supplies.Under(Supplies.ObstacleAt(i),
				"._chasingDamager=.BoxCollider2D",
				"+CircleCollider2D",
				".CircleCollider2D.isTrigger#True",
				"._flyingDamager=.CircleCollider2D",
				"._animator",
				"._particles",
				"._preset",
				"._vehicleTrigger+BoxCollider2D",
				"._vehicleTrigger._trigger=._vehicleTrigger.BoxCollider2D",
				"._vehicleTrigger.BoxCollider2D.isTrigger#True",
				"._vehicleTrigger.transform.localPosition#-2,0,0",
				"._chaseTrigger+BoxCollider2D",
				"._chaseTrigger._trigger=._chaseTrigger.BoxCollider2D",
				"._chaseTrigger.BoxCollider2D.isTrigger#True",
				"._chaseTrigger.transform.localPosition#-4,0,0",
				"._body",
				"._collapseAudio",
				"._heroDamager+BoxCollider2D",
				"._heroDamager._trigger=._heroDamager.BoxCollider2D",
				"._heroDamager.BoxCollider2D.isTrigger#True",
				"._heroDamager.transform.localPosition#-0.5,0,0",
				"._heroDamager.gameObject.tag#Damager");
		}

		// The sundews: a row of three (half a unit each), each plant's own box its damager, its vehicle trigger on it.
		private static string[] Sundews(int i)
		{
			return Supplies.Under(Supplies.ObstacleAt(i),
				"._sundewsRoot",
				"._preset._size#0.5",
				"._preset._countRange.min#3",
				"._preset._countRange.max#3",
				"._preset._prefab+BoxCollider2D",
				"._preset._prefab._damager=._preset._prefab.BoxCollider2D",
				"._preset._prefab.BoxCollider2D.isTrigger#True",
				"._preset._prefab.gameObject.tag#Damager",
				"._preset._prefab._animator",
				"._preset._prefab._vehicleTrigger+BoxCollider2D",
				"._preset._prefab._vehicleTrigger._trigger=._preset._prefab._vehicleTrigger.BoxCollider2D",
				"._preset._prefab._vehicleTrigger.BoxCollider2D.isTrigger#True");
		}

		// The piranhas: the ground's rise of its generator between a flat top and bottom stretch one long each, the fish
		// (their damager and the trigger that starts their run) at its root.
		private static string[] Piranhas(int i)
		{
			string at = Supplies.ObstacleAt(i);
			return Supplies.Join(Supplies.Under(at,
				"._preset",
				"._root",
				"._animator",
				"._damager+BoxCollider2D@" + at + "._root",
				"._damager._collider=._damager.BoxCollider2D",
				"._damager.BoxCollider2D.isTrigger#True",
				"._damager.gameObject.tag#Damager",
				"._trigger+BoxCollider2D",
				"._trigger._trigger=._trigger.BoxCollider2D",
				"._trigger.BoxCollider2D.isTrigger#True",
				"._segmentGenerator._topSegment._path[1]",
				"._segmentGenerator._topSegment._path.0.p1#0.5,0",
				"._segmentGenerator._topSegment._path.0.p2#1,0",
				"._segmentGenerator._bottomSegment._path[1]",
				"._segmentGenerator._bottomSegment._path.0.p1#0.5,0",
				"._segmentGenerator._bottomSegment._path.0.p2#1,0"), Supplies.Rumble(at + "._damager._vibrationPreset"));
		}

		// The lianas: its own box the vines that slow the car to a stop, its vehicle trigger, viscosity and damager (on once
		// the stuck car is pulled up) over the same six; no liana threads (no placeholders) and no flowers.
		private static string[] Lianas(int i)
		{
			string[] area = { ".size#6,2", ".offset#3,1" };
			return Supplies.Join(Supplies.Under(Supplies.ObstacleAt(i),
				"._triggerCollider=.BoxCollider2D",
				"._preset",
				"._damager+BoxCollider2D",
				"._damager._collider=._damager.BoxCollider2D",
				"._damager.BoxCollider2D.isTrigger#True",
				"._damager.gameObject.tag#Damager",
				"._vehicleTrigger+BoxCollider2D",
				"._vehicleTrigger._collider=._vehicleTrigger.BoxCollider2D",
				"._vehicleTrigger.BoxCollider2D.isTrigger#True",
				"._viscosity+BoxCollider2D",
				"._viscosity.BoxCollider2D.isTrigger#True",
				"._flowersController+RectTransform",
				"._lianasRoot",
				"._pullUp",
				"._pullJoint:SpringJoint2D",
				"._puller",
				"._hinge"),
				Supplies.Under(Supplies.ObstacleAt(i) + ".BoxCollider2D", area),
				Supplies.Under(Supplies.ObstacleAt(i) + "._damager.BoxCollider2D", area),
				Supplies.Under(Supplies.ObstacleAt(i) + "._vehicleTrigger.BoxCollider2D", area),
				Supplies.Under(Supplies.ObstacleAt(i) + "._viscosity.BoxCollider2D", area));
		}

		// The liana's rising box: its own box the damager, its rise trigger three before it; the hero damager a trigger half a
		// unit before it, tagged as the car's body finds its damagers (the car's body meets it, not the box, first: the hero's
		// damage point, the box exploded and its own box off).
		private static string[] LianaRisingBox(int i)
		{
			return Supplies.Under(Supplies.ObstacleAt(i),
				"._damager=.BoxCollider2D",
				"._particles",
				"._collapse",
				"._body",
				"._trigger+BoxCollider2D",
				"._trigger._trigger=._trigger.BoxCollider2D",
				"._trigger.BoxCollider2D.isTrigger#True",
				"._trigger.transform.localPosition#-3,0,0",
				"._preset",
				"._heroDamager+BoxCollider2D",
				"._heroDamager._trigger=._heroDamager.BoxCollider2D",
				"._heroDamager.BoxCollider2D.isTrigger#True",
				"._heroDamager.transform.localPosition#-0.5,0,0",
				"._heroDamager.gameObject.tag#Damager",
				"._liana._animator",
				"._riseAudio");
		}

		// The flowers: a cluster of six flowers half a unit apart (one flower prefab a colour, four of each pooled), each a
		// trigger the car's body collects; six colours in a row perform the quest.
		private static string[] FlowersQuest(int i)
		{
			string at = Supplies.ObstacleAt(i);
			string cluster = at + "._preset._clusterPrefabs.0";
			string[] colors = { "Blue", "Green", "Pink", "Yellow", "Red", "White" };
			string[] entries = Supplies.Under(at,
				"._sharedData",
				"._preset._flowerPoolSize#4",
				"._preset._flowerPrefabs[6]+BoxCollider2D",
				"._preset._flowerPrefabs[6]._body",
				"._preset._flowerPrefabs[6]._explosionParticles",
				"._preset._flowerPrefabs[6]._collectAudio",
				"._preset._clusterPrefabs[1]._passTrigger+BoxCollider2D",
				"._preset._clusterPrefabs.0._passTrigger.BoxCollider2D.isTrigger#True",
				"._preset._clusterPrefabs.0._recyclerSlave+BoxCollider2D",
				"._preset._clusterPrefabs.0._recyclerSlave.BoxCollider2D.isTrigger#True",
				"._preset._clusterPrefabs.0._passTrigger.transform.localPosition#3,0,0");
			for (int c = 0; c < colors.Length; c++)
			{
				string flower = at + "._preset._flowerPrefabs." + c;
				string place = "/SwampFlower" + c + ":FlowersClusterPlaceholder";
				entries = Supplies.With(entries,
					flower + "._color#" + colors[c],
					flower + "._collider=" + flower + ".BoxCollider2D",
					flower + ".BoxCollider2D.isTrigger#True",
					place + "@" + cluster,
					place + ".transform.localPosition#" + (c * 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",0.5,0@" + cluster);
			}
			return entries;
		}

		// The mint: its own box, three long (the car's scissors stay in it while its ring fills), meets the sustained scissors;
		// its rings, collectable and effects.
		private static string[] MintQuest(int i)
		{
			return Supplies.Under(Supplies.ObstacleAt(i),
				".BoxCollider2D.size#3,1",
				".BoxCollider2D.offset#1.5,0.5",
				"._animator",
				"._preset",
				"._indicatorRing",
				"._backgroundRing",
				"._completeAudio",
				"._collectAudio",
				"._collectable",
				"._completeParticles");
		}

		// The girlfriend (SW_Girlfriend), config i (one pooled: its scene binds its events to the race's dialogue player): once
		// queued by the generator it is laid ahead (a crash lays it past Chu's slide) and its scene takes the crash's fail over:
		// Chu stands up and walks into its stop zone (flat ground, 20 long); the found-yowie dialogue's one line (Chu's, empty)
		// performs the quest, a step, the yowie is disturbed and the race goes back to SWL. Placeholders: the places, the
		// lineless dialogues, the blank animators.
		private static string[] GirlfriendQuest(int i)
		{
			string at = "_worldBuilder._obstacleGenerator._configsList._list." + i;
			return Supplies.Join(new[] { at + "._poolSize#1", at + "._normalData.skipFirstTimes#1" }, Supplies.Under(at + "._obstacle",
				"._controller._segmentGenerator._path[1]",
				"._controller._segmentGenerator._path.0.p1#10,0",
				"._controller._segmentGenerator._path.0.p2#20,0",
				"._controller._yowie._animator",
				"._controller._dialogueTrigger+BoxCollider2D",
				"._controller._dialogueTrigger._trigger=._controller._dialogueTrigger.BoxCollider2D",
				"._controller._dialogueTrigger.BoxCollider2D.isTrigger#True",
				"._controller._chuWalkLeftBorderMaxOffset",
				"._controller._chuWalkLeftBorder",
				"._controller._cameraYowiePoint",
				"._controller._stopZone+BoxCollider2D",
				"._controller._stopZone.BoxCollider2D.isTrigger#True",
				"._controller._followerModifier",
				"._controller._floaterPreset",
				"._controller._cameraBounds",
				"._controller._yowieSpeechBubble",
				"._controller._yowieSpeaker._speakerName#Yowie",
				"._controller._eventBindings._list[1]._event:CommonUnnamedDialogueEvent",
				"._controller._eventBindings._list.0._action.AddPersistentListener=.Perform",
				"._controller._broWalkAwayDialogue",
				"._controller._seeTreesDialogue",
				"._controller._findingYowieDialogue",
				"._controller._foundYowieDialogue._phrases._list[1]",
				"._controller._foundYowieDialogue._phrases._list.0._event=._controller._eventBindings._list.0._event"));
		}

		// DDR's cars' battery (their power-ups' fifteenth, CarPowerUps): a step of its quest's three charged every 16.7 units
		// driven (a placeholder: at the preset's own 0.01, DDR's obstacles, one every 10, each a hit, crash the car first).
		private static string[] DesertBattery()
		{
			return new[]
			{
				"_vehicleLoader._vehicleContainer._vehicles._list.0._modificatorController._persistentModificators.14._preset._fillSpeed#0.02",
				"_vehicleLoader._vehicleContainer._vehicles._list.1._modificatorController._persistentModificators.14._preset._fillSpeed#0.02",
			};
		}
	}
}
