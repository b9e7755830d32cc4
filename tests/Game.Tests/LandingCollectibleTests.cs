using System;
using System.IO;
using System.Reflection;
using DALRITRO.Landings;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using static LandingStoryTests;

	[Collection("Engine")]
	public class LandingCollectibleTests : SaveFolderTest
	{
		// NFL as the start builds it, over a game in slot 1 (past the tutorial, 100 mushrooms, the gum not yet thrown, co-op
		// open), played from the title (`Use`, `Use`). The title's key gives player one the keyboard and player two what is
		// left, the keyboard too: the bro is in, and his kick
		// (UICancel, pressed for player two as the keyboard is his) reaches the mouse at his foot first, which throws its gum;
		// it lands there and the bro picks it up, counted once. Then the stash: its first kick only shakes it, the next finds
		// it and pays a mushroom, and once its two seconds are over it pays nothing. On the next visit both stay paid.
		[Fact]
		public void NFLsGumAndStashPayOnce()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SlotBiomeData.PersistentBiomeData.NF.Landing landing = SaveManager.I.activeSlot.persistentBiomeData.nf.landing;
			landing.sceneState = NFL_SceneState.Usual;
			SaveManager.I.activeSlot.coopAccess = CoopAccess.Unlocked;
			SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				JourneyTests.PickAndPlay(typed, JourneyTests.BootToOpenMenu(typed));
				Assert.True(EngineLoop.RunUntil(() => NFL_Manager.I != null && MasterMenu.I.state == MasterMenuState.Closed, 1f / 60f, 600));
				int gums = GumDataManager.I.count;
				NFL_Mouse mouse = Visit();

				Kick(typed);
				Assert.False(mouse.gameObject.activeSelf);
				Assert.Equal(NFL_Gum.State.Received, landing.gumState);
				Assert.Equal(gums + 1, GumDataManager.I.count);

				Kick(typed);
				Assert.Equal(100, ItemManager.I.money);
				Kick(typed);
				Assert.True(SaveManager.I.activeSlot.mushroomStashStorage.isFound[BiomeName.NightForest]);
				Assert.Equal(101, (int)SaveManager.I.activeSlot.itemStorage.money);
				Frames(130);
				Kick(typed);
				Assert.Equal(101, ItemManager.I.money);

				NFL_Mouse later = Visit();
				Assert.True(later.gameObject.activeSelf);
				Assert.False(((NFL_Gum)Get(later, "_gum")).gameObject.activeSelf);
				Kick(typed);
				Assert.Equal((NFL_Gum.State.Received, gums + 1, 101), (landing.gumState, GumDataManager.I.count, (int)ItemManager.I.money));

				// With the gum held NFL loads whole from the shop (`Use`, a tool bought with `Use`, `Back`): its world open, the
				// backpack's tools tab showing the gum; the race starter (`Down`, `Use`…) loads NFR. There the pause menu's lines
				// (`Button_Start`, `Use` resumes; `Button_Start`, `Down`, `Use`, `Use` leaves for NFL) press none of the race's
				// slots: the tool is still held and player one keeps the race. In the next race player one's tool (`Use`) hands
				// the race to player two, whose `Kick` spends the gum.
				foreach (string line in new[] { "Use", "Use", "Back" })
				{
					typed.Type(line);
					Frames(60);
				}
				Assert.True(((SlotItem)Get(Object.FindObjectOfType<InventoryToolTab>(), "_gumSlotItem")).gameObject.activeSelf);
				IntoNFR(typed);
				DALRITRO.Items.IModItem tool = ItemManager.I.GetAvailableModItems()[0];
				int held = tool.amount;
				foreach (string[] lines in new[] { new[] { "Button_Start", "Use" }, new[] { "Button_Start", "Down", "Use", "Use" } })
				{
					foreach (string line in lines)
					{
						JourneyTests.Press(typed, line);
					}
					Assert.Equal((held, CoopState.Primary), (tool.amount, CoopManager.I.state));
				}
				IntoNFR(typed);
				typed.Type("Use");
				Frames(3);
				Assert.Equal(CoopState.Secondary, CoopManager.I.state);
				typed.Type("Kick");
				Assert.True(EngineLoop.RunUntil(() => GumDataManager.I.count == gums && Race.Gum.isBeingUsed, 1f / 60f, 10));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// Every other landing as the start builds it (its usual state, co-op open): the bro's three kicks reach its gum giver
		// (at his foot, kicked first: the gum lands there and he picks it up) or, where none stands there, its stash (its
		// first kick only shakes it, the next ones pay a mushroom each); FBL's stash, next after its piranha, stands before
		// its car (broken at the box once its tow ends, a second in).
		[Theory]
		[InlineData(SceneName.WFL, "wf", 102, 0)]
		[InlineData(SceneName.GFL, "gf", 100, 1)]
		[InlineData(SceneName.RML, "rm", 102, 0)]
		[InlineData(SceneName.KCL, "kc", 102, 0)]
		[InlineData(SceneName.DDL, "dd", 100, 1)]
		[InlineData(SceneName.SWL, "sw", 102, 0)]
		[InlineData(SceneName.FBL, "fb", 101, 1)]
		public void TheBrosKickReachesEachLandingsGumOrStash(SceneName scene, string biome, int money, int gums)
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			object landing = Get(SaveManager.I.activeSlot.persistentBiomeData, biome + ".landing");
			FieldInfo state = Fields.Field(landing.GetType(), "sceneState");
			MethodInfo usual = Array.Find(state.FieldType.GetMethods(), m => m.Name == "op_Implicit" && m.ReturnType == state.FieldType);
			state.SetValue(landing, usual.Invoke(null, new[] { Enum.Parse(usual.GetParameters()[0].ParameterType, "Usual") }));
			SaveManager.I.activeSlot.coopAccess = CoopAccess.Unlocked;
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				JourneyTests.BootToOpenMenu(typed);
				MasterMenu.I.Hide(0f, true);
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, 1f / 60f, 600));
				int count = GumDataManager.I.count;
				SceneLoadManager.I.LoadScene(scene);
				Frames(3);
				Kick(typed);
				Kick(typed);
				Kick(typed);
				Assert.Equal((money, count + gums), (ItemManager.I.money, GumDataManager.I.count));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// FBL as the start builds it: the piranha's kick reaches it through its one-value kick event (the bro's kick at it
		// is the engine's overlap at his foot); it throws its gum, which the bro picks up once, and hides on the next visit.
		[Fact]
		public void FBLsPiranhaThrowsItsGumOnce()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SlotBiomeData.PersistentBiomeData.FB.Landing landing = SaveManager.I.activeSlot.persistentBiomeData.fb.landing;
			landing.sceneState = FBL_SceneState.Usual;
			Boot();
			int gums = GumDataManager.I.count;
			SceneLoadManager.I.LoadScene(SceneName.FBL);
			Frames(3);
			FBL_Piranha piranha = FBL_Manager.I.GetComponentInChildren<FBL_Piranha>(true);
			LND_BroController bro = (LND_BroController)Get(FBL_Manager.I, "_bro._bro");
			Assert.True(piranha.gameObject.activeSelf);

			piranha.GetComponent<KickableMaster>().Kick(bro);
			Assert.Equal(FBL_Gum.State.OnGround, landing.gumState);
			FBL_Gum gum = (FBL_Gum)Get(piranha, "_gum");
			Message(gum, "AnimEvent_JumpEnd");
			Message(bro, "OnTriggerEnter2D", Get(gum, "_trigger"));
			Message(bro, "OnTriggerEnter2D", Get(gum, "_trigger"));
			Assert.Equal((FBL_Gum.State.Received, gums + 1), (landing.gumState, GumDataManager.I.count));

			SceneLoadManager.I.LoadScene(SceneName.FBL);
			Frames(3);
			Assert.False(FBL_Manager.I.GetComponentInChildren<FBL_Piranha>(true).gameObject.activeSelf);
		}

		// NFL loaded from the start: its gum's mouse.
		private static NFL_Mouse Visit()
		{
			SceneLoadManager.I.LoadScene(SceneName.NFL);
			Frames(10);
			return NFL_Manager.I.GetComponentInChildren<NFL_Mouse>(true);
		}

		// NFL's world open, its race starter (`Down`, `Use`…) loads NFR, whose car drives on.
		private static void IntoNFR(TypedLines typed)
		{
			Assert.True(EngineLoop.RunUntil(() => NFL_Manager.I != null && Object.FindObjectOfType<LND_WorldZone>().isUnlocked, 1f / 60f, 600));
			typed.Type("Down");
			Assert.True(EngineLoop.RunUntil(() =>
			{
				typed.Type("Use");
				return EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.NFR, 1f / 60f, 150);
			}, 1f / 60f, 10));
			Frames(120);
		}

		// The bro's kick, typed; its clip (a second) ends it.
		private static void Kick(TypedLines typed)
		{
			typed.Type("UICancel");
			Frames(75);
		}

		// A message the engine sends (an animation event, a trigger contact).
		private static void Message(object target, string name, params object[] values)
		{
			target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, values);
		}
	}
}
