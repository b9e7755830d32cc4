using System;
using System.IO;
using System.Reflection;
using DALRITRO.Landings;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class LandingStoryTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// A slot in the plain mid-game step of every biome (a task to do, nothing pending, co-op open but no second
		// player): each landing the program loads from the start builds its manager, which takes the biome's landing
		// save from the slot, keeps its step and sets the scene up for it (the car pulled in, the repair box waiting,
		// the second player's bro away), with no fault logged on the way.
		[Fact]
		public void EveryLandingLoadsFromTheStartAndReadsItsStepFromTheSlot()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SlotBiomeData.PersistentBiomeData biomes = SaveManager.I.activeSlot.persistentBiomeData;
			biomes.nf.landing.sceneState = NFL_SceneState.Usual;
			biomes.wf.landing.sceneState = WFL_SceneState.Usual;
			biomes.gf.landing.sceneState = GFL_SceneState.Usual;
			biomes.st.landing.sceneState = STL_SceneState.Usual;
			biomes.rm.landing.sceneState = RML_SceneState.Usual;
			biomes.kc.landing.sceneState = KCL_SceneState.Usual;
			biomes.dd.landing.sceneState = DDL_SceneState.Usual;
			biomes.dd.landing.carRestored = true;
			biomes.sw.landing.sceneState = SWL_SceneState.Usual;
			biomes.fb.landing.sceneState = FBL_SceneState.Usual;
			SaveManager.I.activeSlot.coopAccess = CoopAccess.Unlocked;
			Boot();
			(SceneName scene, Func<MonoBehaviour> manager, object save, Func<object> step, object usual)[] landings =
			{
				(SceneName.NFL, () => NFL_Manager.I, biomes.nf.landing, () => biomes.nf.landing.sceneState.value, NFL_SceneState.Usual),
				(SceneName.WFL, () => WFL_Manager.I, biomes.wf.landing, () => biomes.wf.landing.sceneState.value, WFL_SceneState.Usual),
				(SceneName.GFL, () => GFL_Manager.I, biomes.gf.landing, () => biomes.gf.landing.sceneState.value, GFL_SceneState.Usual),
				(SceneName.STL, () => STL_Manager.I, biomes.st.landing, () => biomes.st.landing.sceneState.value, STL_SceneState.Usual),
				(SceneName.RML, () => RML_Manager.I, biomes.rm.landing, () => biomes.rm.landing.sceneState.value, RML_SceneState.Usual),
				(SceneName.KCL, () => KCL_Manager.I, biomes.kc.landing, () => biomes.kc.landing.sceneState.value, KCL_SceneState.Usual),
				(SceneName.DDL, () => DDL_Manager.I, biomes.dd.landing, () => biomes.dd.landing.sceneState.value, DDL_SceneState.Usual),
				(SceneName.SWL, () => SWL_Manager.I, biomes.sw.landing, () => biomes.sw.landing.sceneState.value, SWL_SceneState.Usual),
				(SceneName.FBL, () => FBL_Manager.I, biomes.fb.landing, () => biomes.fb.landing.sceneState.value, FBL_SceneState.Usual),
			};
			TextWriter stderr = Console.Error;
			try
			{
				foreach ((SceneName scene, Func<MonoBehaviour> manager, object save, Func<object> step, object usual) in landings)
				{
					StringWriter faults = new StringWriter();
					Console.SetError(faults);
					SceneLoadManager.I.LoadScene(scene);
					Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == scene.ToString(), kDeltaTime, 600));
					Frames(2);
					Console.SetError(stderr);
					Assert.True(faults.ToString().Length == 0, scene + ": " + faults);
					Assert.NotNull(manager());
					Assert.Same(save, Get(manager(), "_sceneSave"));
					Assert.Equal(usual, step());
					Assert.Equal((scene, LND_RepairBoxState.Wait), (scene, Get(manager(), "_repairBox._state")));
					Assert.Equal((scene, BroState.Inactive), (scene, BroManager.I.state));
					Assert.True(Get(manager(), "_car._car") != null, scene + ": no car");
				}
			}
			finally
			{
				Console.SetError(stderr);
			}
		}

		// The landing's race starter leaves for the race it was first given: the scene switches once the screen has faded
		// (a second). A second start while it leaves, even for another race, changes nothing.
		[Fact]
		public void TheRaceStarterLoadsItsRaceOnceTheScreenHasFaded()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual;
			Boot();
			SceneLoadManager.I.LoadScene(SceneName.NFL);
			Frames(2);
			LND_RaceStarter starter = (LND_RaceStarter)Get(NFL_Manager.I, "_raceStarter");
			int starts = 0;
			Action onStarting = () => starts++;
			LND_RaceStarter.onRaceIsStarting += onStarting;
			try
			{
				starter.StartRace(SceneName.NFR);
				starter.StartRace(SceneName.KCR);
				Assert.Equal(1, starts);
				Frames(30);
				Assert.Equal(SceneName.NFL, SceneLoadManager.I.currentSceneName);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name != SceneName.NFL.ToString(), kDeltaTime, 60));
				Assert.Equal(SceneName.NFR.ToString(), SceneManager.GetActiveScene().name);
				Assert.Equal(1, starts);
			}
			finally
			{
				LND_RaceStarter.onRaceIsStarting -= onStarting;
			}
		}

		// Landings at a step where a character of their own waits, loaded from the start: NFL before its boss brings on the
		// wolf guide that waits before Chuchunya (its clue bubble the left one, the guide on stage); SWL at the girlfriend's
		// visit hides the tame pet and leaves the car broken (the repair box asks for the repair). No fault is logged.
		[Fact]
		public void LandingsSetUpTheirCharactersStepsFromTheStart()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SlotBiomeData.PersistentBiomeData biomes = SaveManager.I.activeSlot.persistentBiomeData;
			biomes.nf.landing.sceneState = NFL_SceneState.BeforeBoss;
			biomes.sw.landing.sceneState = SWL_SceneState.Girlfriend;
			Boot();
			TextWriter stderr = Console.Error;
			StringWriter faults = new StringWriter();
			Console.SetError(faults);
			try
			{
				SceneLoadManager.I.LoadScene(SceneName.NFL);
				Frames(3);
				Assert.Same(Get(NFL_Manager.I, "_wolf._wolfGuideBeforeChuchunia._clue"), ((LND_DialogueManager)Get(NFL_Manager.I, "_dialogueManager")).clue.left);
				Assert.True(((GameObject)Get(NFL_Manager.I, "_wolf._wolfGuideBeforeChuchunia._root")).activeSelf);

				SceneLoadManager.I.LoadScene(SceneName.SWL);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.SWL.ToString(), kDeltaTime, 600));
				Frames(2);
				Assert.Equal(LND_RepairBoxState.Repair, Get(SWL_Manager.I, "_repairBox._state"));
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.True(faults.ToString().Length == 0, faults.ToString());
		}

		// A slot as a boss win leaves it (the next biome new, its landing at its arrival): the landing loaded from the start
		// plays its arrival (Chu pulls the car in, or walks in), whose talk, its lines advanced by Use, ends it. Then the
		// lines a player types there (a task taken from the callboard the arrival opens, or none: WFL's, Back, the way to the
		// repair box, its repair and go, the reminder's No) make the landing's race starter load the biome's race.
		[Theory]
		[InlineData(SceneName.WFL, BiomeName.WinterForest, "Use Use", "Back Down Use Use Use", SceneName.WFR)]
		[InlineData(SceneName.GFL, BiomeName.GreenForest, "Use Use", "Down Use Use Use", SceneName.GFR)]
		[InlineData(SceneName.STL, BiomeName.Steppe, "Use Use", "Use Use Use", SceneName.STR)]
		[InlineData(SceneName.RML, BiomeName.RockyMountains, "Use Use", "Use Back Down Use Use", SceneName.RMR)]
		[InlineData(SceneName.KCL, BiomeName.KeleCity, "Use Use", "Back Use Use", SceneName.KCR)]
		[InlineData(SceneName.SWL, BiomeName.Swamp, "Use Use", "Use Back Down Use Use", SceneName.SWR)]
		[InlineData(SceneName.FBL, BiomeName.Final, "Use Use", "Down Use Use", SceneName.ALDAREX)]
		public void EachLandingsArrivalEndsAndItsRaceStarterLoadsTheRace(SceneName landing, BiomeName biome, string arrival, string race, SceneName raceScene)
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = biome;
					slot.isNewBiome = true;
				}, typed);
				SceneLoadManager.I.LoadScene(landing);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == landing.ToString(), kDeltaTime, 600));
				object save = Get(FindManager(landing), "_sceneSave");
				Func<string> step = () =>
				{
					object state = Get(save, "sceneState");
					return state.GetType().GetProperty("value").GetValue(state).ToString();
				};
				Assert.Equal("Arrival", step());

				Press(typed, arrival);
				Assert.NotEqual("Arrival", step());

				Press(typed, race);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == raceScene.ToString(), kDeltaTime, 300));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// KCL left at its arrival once the car spirit has reached the repair box (the box asks for the repair, not yet
		// pressed), for NFL as a race's end leaves it (the car towed in): the press that stops the tow leaves the car
		// broken, the next repairs it, and nothing leaves for the race (KCL's box handler went with KCL: neither the task
		// reminder before the race nor the race comes).
		[Fact]
		public void KCLsArrivalLeftBeforeItsRepairBoxIsPressedAnswersNoLaterRepairBox()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = BiomeName.KeleCity;
					slot.isNewBiome = true;
					slot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual;
				}, typed);
				SceneLoadManager.I.LoadScene(SceneName.KCL);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.KCL.ToString(), kDeltaTime, 600));
				Assert.True(EngineLoop.RunUntil(() => LND_RepairBoxState.Repair.Equals(Get(KCL_Manager.I, "_repairBox._state")), kDeltaTime, 600));

				// The first car again, one a tow brings in: the ghost car KCL's arrival gave flies in at once in the start
				// (its spirit's points have no places).
				SaveManager.I.activeSlot.carName = CarName.Handicraft;
				SceneLoadManager.I.LoadScene(SceneName.NFL);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 600));
				Press(typed, "Down Use");
				Assert.Equal(LND_RepairBoxState.Repair, Get(NFL_Manager.I, "_repairBox._state"));
				Assert.Equal(LND_CarState.IsBroken, Get(NFL_Manager.I, "_car._state"));

				Press(typed, "Use");
				Assert.Equal(LND_CarState.IsWorking, Get(NFL_Manager.I, "_car._state"));
				Assert.False((bool)Get(PopupWindow.I, "_isOpened"));
				Assert.False(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name != SceneName.NFL.ToString(), kDeltaTime, 120));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// The landing's manager (the one of the scene's name).
		private static MonoBehaviour FindManager(SceneName landing)
		{
			return (MonoBehaviour)Object.FindObjectOfType(typeof(NFL_Manager).Assembly.GetType("DALRITRO.Landings." + landing + "_Manager"));
		}

		// Each line typed once the landing has played on for two seconds (a tween, a clip, a talk's phrase).
		private static void Press(TypedLines typed, string lines)
		{
			foreach (string line in lines.Split(' '))
			{
				Frames(120);
				typed.Type(line);
			}
			Frames(120);
		}

		// The program's frames went by in Main (--frames 0 ends it with Quit): the test steps its own.
		internal static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(kDeltaTime);
			}
		}

		// The program's start, booted to its Master scene over a slot already played (made before the call).
		internal static void Boot()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				// The program's reader of standard input ends on the empty input before the console's own is given
				// back: a reader left behind would take the lines of a later test.
				Start.InputDriver driver = Object.FindObjectOfType<Start.InputDriver>();
				Start.ConsoleInput input = (Start.ConsoleInput)typeof(Start.InputDriver).GetField("input", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(driver);
				Assert.True(System.Threading.SpinWait.SpinUntil(() => input.ended, 5000));
			}
			finally
			{
				Console.SetIn(stdin);
			}

			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
		}

		// A dotted path of serialized fields.
		internal static object Get(object owner, string path)
		{
			foreach (string name in path.Split('.'))
			{
				owner = Fields.Field(owner.GetType(), name).GetValue(owner);
			}
			return owner;
		}

		internal static void Set(object owner, string name, object value) => Fields.Field(owner.GetType(), name).SetValue(owner, value);
	}
}
