using System;
using System.Reflection;
using Mirage;
using Reactions;
using Weather;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	/// <summary>A race scene's PuyaMirageController (the race manager's camera, world builder, UI, weather and reactions as the scene holds them) over slot 1 with the Puya quest as main quest.</summary>
	[Collection("Engine")]
	public class MirageTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const QuestName kQuest = QuestName.ST_Pants;

		// The Resources the race's input reads (the input manager, as the start supplies it).
		public MirageTests()
		{
			GameObject input = EngineLoop.CreatePrefab("InputManager");
			input.AddComponent<InputManager>();
			Resources.Register("Prefabs/Managers/InputManager", input);
		}

		[Fact]
		public void TheMirageRunsOnceItsQuestIsHalfDoneAndAnObstaclePassedAndItsSeenFlagIsSaved()
		{
			// The biome's quests as the Resources folder holds them: the main quest the mirage belongs to, two steps.
			QuestPreset quest = ScriptableObject.CreateInstance<QuestPreset>();
			Set(quest, "_questName", (QuestNameStableEnum)kQuest);
			Set(quest, "_type", QuestType.General);
			Set(quest, "_modName", (ModificatorNameStableEnum)default(ModificatorName));
			Set(quest, "_state", QuestState.Unlocked);
			Set(quest, "_requiredStepCount", 2);
			Set(quest, "_biomeName", (BiomeNameStableEnum)BiomeName.NightForest);
			QuestPresetContainer.BiomeQuestPreset row = new QuestPresetContainer.BiomeQuestPreset();
			Set(row, "_biomeName", (BiomeNameStableEnum)BiomeName.NightForest);
			QuestPresetContainer.QuestPresetList quests = new QuestPresetContainer.QuestPresetList();
			Set(quests, "_list", new[] { quest });
			Set(row, "_quests", quests);
			QuestPresetContainer questContainer = ScriptableObject.CreateInstance<QuestPresetContainer>();
			Set(Get(questContainer, "_questList"), "_list", new[] { row });
			Enable(questContainer);
			Resources.Register("ScriptableObjects/QuestPresetContainer", questContainer);

			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			QuestManager.I.SelectMainQuest(kQuest);
			Assert.Equal(kQuest, QuestManager.I.mainQuest.questName);

			// The race scene, not started here: its manager's parts are set as the scene file sets them.
			GameObject scene = new GameObject("Race");
			scene.SetActive(false);
			BaseUsualRaceManager manager = scene.AddComponent<BaseUsualRaceManager>();
			WunderCamera camera = CameraRig();
			Set(manager, "_camera", camera);

			GameObject world = new GameObject("World");
			world.SetActive(false);
			ObstacleGenerator obstacles = world.AddComponent<ObstacleGenerator>();
			BaseMushroomGenerator mushrooms = world.AddComponent<DummyMushroomGenerator>();
			BasePowerupGenerator powerups = world.AddComponent<UsualPowerupGenerator>();
			WorldBuilder builder = world.AddComponent<WorldBuilder>();
			Set(builder, "_obstacleGenerator", obstacles);
			Set(builder, "_mushroomGenerator", mushrooms);
			Set(builder, "_powerupGenerator", powerups);
			Set(builder, "_persistentDecorationGenerators", new DecorationGenerator[0]);
			Set(manager, "_worldBuilder", builder);

			// The race's input zones and UI: the inventory (bag shown, slots not yet filled) and the gums.
			GameObject zones = new GameObject("Zones");
			zones.SetActive(false);
			RaceMainZone mainZone = zones.AddComponent<RaceMainZone>();
			Set(mainZone, "_name", (ZoneNameStableEnum)ZoneName.RaceMain);
			Set(mainZone, "_persistentBacklights", new BaseBacklight[0]);
			RaceZoneManager zoneManager = zones.AddComponent<RaceZoneManager>();
			Set(manager, "_zoneManager", zoneManager);
			GameObject bag = new GameObject("Inventory");
			RaceInventory inventory = bag.AddComponent<RaceInventory>();
			GameObject bagButtonObject = new GameObject("Bag");
			bagButtonObject.transform.SetParent(bag.transform, false);
			UIBacklightButton bagButton = bagButtonObject.AddComponent<UIBacklightButton>();
			Set(bagButton, "_button", bagButtonObject.AddComponent<UnityEngine.UI.Button>());
			Set(bagButton, "_raycastGraphic", bagButtonObject.AddComponent<UnityEngine.UI.Image>());
			Set(inventory, "_bagBacklight", bagButton);
			Set(inventory, "_bagAnimator", bag.AddComponent<Animator>());
			Set(inventory, "_inventoryAnimator", bag.AddComponent<Animator>());
			Set(inventory, "_isBagShown", true);
			GameObject slotsObject = new GameObject("Slots");
			slotsObject.transform.SetParent(bag.transform, false);
			InventoryModificatorSlotsController slots = slotsObject.AddComponent<InventoryModificatorSlotsController>();
			Set(slots, "_slots", new InventoryModificatorSlot[0]);
			Set(slots, "_occupiedSlots", new InventoryModificatorSlot[2]);
			Set(slots, "_freeSlots", new System.Collections.Generic.Stack<InventoryModificatorSlot>());
			Set(slots, "_zoneManager", zoneManager);
			Race.GumManager gums = new GameObject("Gums").AddComponent<Race.GumManager>();
			Set(gums, "_canvasGroup", gums.gameObject.AddComponent<CanvasGroup>());
			Set(gums, "_preset", ScriptableObject.CreateInstance<Race.GumUIPreset>());
			RaceUIController ui = scene.AddComponent<RaceUIController>();
			Set(ui, "_gumManager", gums);
			Set(manager, "_uiController", ui);
			WeatherController weather = scene.AddComponent<WeatherController>();
			Set(manager, "_weatherController", weather);

			WheelVehicleController vehicle = scene.AddComponent<WheelVehicleController>();
			Set(vehicle, "_chuDriver", scene.AddComponent<ChuDriverController>());
			Set(vehicle, "_broDriver", scene.AddComponent<BroDriverController>());
			Set(manager, "_vehicle", vehicle);

			ReactionController reactions = scene.AddComponent<ReactionController>();
			Set(reactions, "_dialoguePlayer", scene.AddComponent<RaceDialoguePlayer>());
			ReactionPoseDispatcher poses = scene.AddComponent<ReactionPoseDispatcher>();
			Set(poses, "_eventBindings", new BaseDialogEventBindingList());
			Set(reactions, "_poseDispatcher", poses);
			Set(reactions, "_aspects", new ReactionAspectHolderList());
			Set(manager, "_reactionController", reactions);

			// The mirage: its prefab with the markers the scrolling checks read, its preset and its trigger.
			PuyaMirage prefab = EngineLoop.CreatePrefab("PuyaMirage").AddComponent<PuyaMirage>();
			Set(prefab, "_animator", prefab.gameObject.AddComponent<Animator>());
			Set(prefab, "_appearanceMarker", Marker(prefab, "Appearance", 2f));
			Set(prefab, "_hidingMarker", Marker(prefab, "Hiding", 30f));
			Set(prefab, "_completionMarker", Marker(prefab, "Completion", 20f));
			PuyaMiragePreset preset = ScriptableObject.CreateInstance<PuyaMiragePreset>();
			GameObject mirageObject = new GameObject("Mirage");
			PuyaMirageTrigger trigger = mirageObject.AddComponent<PuyaMirageTrigger>();
			Set(trigger, "_questName", (QuestNameStableEnum)kQuest);
			PuyaMirageController mirage = mirageObject.AddComponent<PuyaMirageController>();
			Set(mirage, "_spawnRoot", mirageObject.transform);
			Set(mirage, "_prefab", prefab);
			Set(mirage, "_preset", preset);
			Set(mirage, "_trigger", trigger);
			Set(mirage, "_precedingGenerators", new TickableGenerator[0]);
			Set(mirage, "_subordinates", new BaseMirageSubordinate[0]);
			Set(manager, "_mirageController", mirage);

			// As the race manager starts: zones, reactions with the vehicle, then the mirage.
			zoneManager.Init();
			reactions.Init(new ReactionController.Dependency { vehicle = vehicle });
			mirage.Init();
			Assert.True(mirage.trigger.isPossible);

			// An obstacle passed before the quest is half done triggers nothing.
			BaseObstaclePassInformer.InformOnPass(null);
			EngineLoop.Step(kDeltaTime);
			Assert.False(mirage.isRunning);

			// Half the quest done, then the next obstacle passed: the mirage runs, the gameplay pauses.
			QuestManager.I.IncreaseDoneStepsCount(kQuest);
			BaseObstaclePassInformer.InformOnPass(null);
			EngineLoop.Step(kDeltaTime);
			Assert.True(mirage.isRunning);
			Assert.False(obstacles.enabled);
			Assert.False(mushrooms.enabled);
			Assert.True(vehicle.isInvulnerable);
			Assert.False(SaveManager.I.activeSlot.mirageStorage.puya);

			// The camera drives on past the mirage's completion marker: the mirage ends and the gameplay comes back.
			camera.transform.position = new Vector3(40f, 0f, 0f);
			EngineLoop.Run(3, kDeltaTime);
			Assert.False(mirage.isRunning);
			Assert.True(obstacles.enabled);
			Assert.True(mushrooms.enabled);
			Assert.False(vehicle.isInvulnerable);
			Assert.True(SaveManager.I.activeSlot.mirageStorage.puya);
			// Seen once, the mirage is no longer possible in this slot.
			Assert.False(mirage.trigger.isPossible);

			// The flag is saved with the slot and read back in the next session.
			EngineLoop.Reset();
			Assert.True(SaveManager.I.activeSlot.mirageStorage.puya);
		}

		private static Transform Marker(Component mirage, string name, float x)
		{
			Transform marker = new GameObject(name).transform;
			marker.SetParent(mirage.transform, false);
			marker.localPosition = new Vector3(x, 0f, 0f);
			return marker;
		}

		/// <summary>The race's camera rig: slave camera with anchors, guide and encloser.</summary>
		private static WunderCamera CameraRig()
		{
			GameObject root = new GameObject("WunderCamera");
			root.SetActive(false);
			GameObject slave = new GameObject("Slave");
			slave.transform.SetParent(root.transform, false);
			slave.AddComponent<Camera>().orthographic = true;
			slave.AddComponent<WunderCameraSlave>();
			slave.AddComponent<WunderCameraAnchors>();
			foreach (string name in new[] { "Guide", "Encloser" })
			{
				GameObject child = new GameObject(name);
				child.AddComponent<RectTransform>();
				child.transform.SetParent(root.transform, false);
			}
			root.transform.Find("Guide").gameObject.AddComponent<WunderCameraGuide>();
			root.transform.Find("Encloser").gameObject.AddComponent<WunderCameraEncloser>();
			WunderCamera camera = root.AddComponent<WunderCamera>();
			Set(camera, "_lateEffectors", new WunderCamera.EffectorList());
			Set(camera, "_lateSubordinates", new WunderCamera.SubordinateList());
			root.SetActive(true);
			return camera;
		}

		private static void Enable(ScriptableObject asset)
		{
			for (Type type = asset.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo onEnable = type.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (onEnable != null)
				{
					onEnable.Invoke(asset, null);
					return;
				}
			}
		}

	}
}
