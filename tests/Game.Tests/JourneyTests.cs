using System;
using System.IO;
using System.Reflection;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class JourneyTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		private static MasterMenuController BootToOpenMenu(TypedLines typed)
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			typed.Type("");
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
			return Field<MasterMenuController>(MasterMenu.I, "_controller");
		}

		[Fact]
		public void SelectingANewSlotMakesItActiveAndSchedulesTheIntro()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				MasterMenuController controller = BootToOpenMenu(typed);
				JourneySelectionTable table = controller.journeySelectioTable;

				// The boot supplies no portrait depot; the slot's portrait travels to one, so give it its three points.
				GameObject depotObject = new GameObject("Depot", typeof(RectTransform));
				MasterMenuPortraitDepot depot = depotObject.AddComponent<MasterMenuPortraitDepot>();
				foreach (string point in new[] { "_portraitUpPoint", "_portraitDownPoint", "_portraitCenterPoint" })
				{
					RectTransform rect = (RectTransform)new GameObject(point, typeof(RectTransform)).transform;
					typeof(MasterMenuPortraitDepot).GetField(point, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(depot, rect);
				}
				typeof(JourneySelectionTable).GetField("_portraitDepot", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(table, depot);

				JourneySelectionSlot[] slots = Field<JourneySelectionSlot[]>(table, "_slots");
				int other = SaveManager.I.activeSlotID == 2 ? 1 : 2;
				// Nor a button under the slot's portrait backlight, which the selection locks.
				GameObject portrait = slots[other].GetComponentInChildren<UIBacklightButton>(true).gameObject;
				typeof(UIBacklightButton).GetField("_button", BindingFlags.Instance | BindingFlags.NonPublic)
					.SetValue(portrait.GetComponent<UIBacklightButton>(), portrait.AddComponent<UnityEngine.UI.Button>());
				typeof(UIBacklightButton).GetField("_raycastGraphic", BindingFlags.Instance | BindingFlags.NonPublic)
					.SetValue(portrait.GetComponent<UIBacklightButton>(), portrait.AddComponent<UnityEngine.UI.Image>());
				Assert.Equal(TutorialState.NotStarted, SaveManager.I.GetSlot(other).tutorialState);

				// A journey chosen earlier left the tutorial scheduled; the new pick has to replace it.
				SaveManager.I.activeSlot.tutorialState = TutorialState.Race;
				controller.sceneLoader.ScheduleScene(SaveManager.I.activeSlot);
				SaveManager.I.activeSlot.tutorialState = TutorialState.NotStarted;
				Assert.Equal(SceneName.Tutorial, controller.sceneLoader.sceneToLoad);

				slots[other].Select();
				EngineLoop.RunUntil(() => false, kDeltaTime, 60); // Main asked the engine to quit: Run would run no frame.

				Assert.Equal(other, SaveManager.I.activeSlotID);
				Assert.Equal(SceneName.Intro, controller.sceneLoader.sceneToLoad);
				// The portrait's copy went to the depot; the slot's own portrait is hidden.
				Assert.NotNull(depot.PopPortrait());
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		private static void SetField(object owner, string name, object value)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					field.SetValue(owner, value);
					return;
				}
			}
			throw new MissingFieldException(name);
		}

		// The menu prefab's character confirmation table under the table root, in the start's table syntax (as the prefab
		// holds it), its input zone in the table zone pool, the journey table sharing its portrait depot, the slot
		// portraits' buttons and the card prefab's own RectTransform; set before the menu is first made from the prefab.
		private static void AddConfirmationTableToTheMenuPrefab()
		{
			GameObject prefab = Resources.Load<GameObject>("Prefabs/MasterMenu/MasterMenu");
			MasterMenuController controller = Field<MasterMenuController>(prefab.GetComponent<MasterMenu>(), "_controller");
			GameObject tableObject = new GameObject("CharacterConfirmationTable", typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup));
			tableObject.transform.SetParent(controller.tableRoot, false);
			CharacterConfirmationTable table = tableObject.AddComponent<CharacterConfirmationTable>();
			typeof(Start.Supplies).GetMethod("FillAll", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { table, tableObject.transform, new[]
			{
				"_content",
				"_cardSpawnPoint",
				"_portraitDepot+RectTransform",
				"_portraitDepot._portraitUpPoint",
				"_portraitDepot._portraitDownPoint",
				"_portraitDepot._portraitCenterPoint",
				"_transitionEclipsePreset",
				"_playButtonBacklight._button+Image",
				"_inputZone:CharacterConfirmationInputZone",
				"_inputZone._defaultRouteBacklight=_playButtonBacklight",
			} });
			MasterMenuBaseInputZone zone = Field<MasterMenuBaseInputZone>(table, "_inputZone");
			SetField(zone, "_name", (ZoneNameStableEnum)ZoneName.MasterMenuTableCharacterConfirmation);
			zone.transform.SetParent(Field<RectTransform>(controller.inputZoneManager, "_tableZonePool"), false);
			SetField(controller.journeySelectioTable, "_portraitDepot", Field<MasterMenuPortraitDepot>(table, "_portraitDepot"));
			foreach (UIBacklightButton portrait in controller.journeySelectioTable.GetComponentsInChildren<UIBacklightButton>(true))
			{
				SetField(portrait, "_button", portrait.gameObject.AddComponent<UnityEngine.UI.Button>());
				portrait.gameObject.AddComponent<UnityEngine.UI.Image>();
			}
			MasterMenuSlotCardContainer cards = controller.slotCardController.cardPrefabContainer;
			cards[SlotCardColor.Brown].gameObject.AddComponent<RectTransform>();
		}

		[Fact]
		public void ASlotSavedInOneSessionIsContinuedInTheNextIntoItsScene()
		{
			// The first session: a journey begun in slot 0 and brought past the tutorial to the steppe; ending the session saves it.
			SaveManager.I.CreateSlot(0, SlotCardColor.Brown);
			SaveManager.I.SelectSlot(0);
			SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
			SaveManager.I.activeSlot.biomeName.value = BiomeName.Steppe;
			EngineLoop.Reset();

			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				// The next session boots and the menu opens with the slot's card on its portrait.
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				AddConfirmationTableToTheMenuPrefab();
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
				MasterMenuController controller = Field<MasterMenuController>(MasterMenu.I, "_controller");
				JourneySelectionSlot slot = Field<JourneySelectionSlot[]>(controller.journeySelectioTable, "_slots")[0];
				Assert.NotNull(Field<MasterMenuSlotCard>(slot, "_card"));

				// The slot picked goes to the confirmation table; its play button, once shown, continues the journey.
				slot.Select();
				CharacterConfirmationTable table = (CharacterConfirmationTable)controller.tableSlider[MasterMenuTable.Name.CharacterConfirmation];
				UIBacklightButton play = Field<UIBacklightButton>(table, "_playButtonBacklight");
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == table && play.isAccessible, kDeltaTime, 300));
				play.Press();
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.STL && MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));
				Assert.Equal(0, SaveManager.I.activeSlotID);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		[Fact]
		public void TheSchedulerSendsEachTutorialStateToItsScene()
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => SaveManager.I != null, kDeltaTime, 10));
			SaveSlot slot = SaveManager.I.GetSlot(0);
			MasterMenuSceneLoader loader = new MasterMenuSceneLoader();

			slot.tutorialState = TutorialState.Race;
			loader.ScheduleScene(slot);
			Assert.Equal(SceneName.Tutorial, loader.sceneToLoad);

			slot.tutorialState = TutorialState.Complete;
			slot.biomeName.value = BiomeName.Steppe;
			loader.ScheduleScene(slot);
			Assert.Equal(SceneName.STL, loader.sceneToLoad);

			slot.tutorialState = TutorialState.NotStarted;
			loader.ScheduleScene(slot);
			Assert.Equal(SceneName.Intro, loader.sceneToLoad);
		}
	}
}
