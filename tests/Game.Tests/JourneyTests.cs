using System;
using System.Collections.Concurrent;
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

		private sealed class TypedLines : TextReader
		{
			public readonly BlockingCollection<string> lines = new BlockingCollection<string>();

			public override string ReadLine()
			{
				string line;
				return this.lines.TryTake(out line, -1) ? line : null;
			}
		}

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		private static MasterMenuController BootToOpenMenu(TypedLines typed)
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			typed.lines.Add("");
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
