using System;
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
		// NFL as the start builds it, over a game in slot 1 (100 mushrooms, the gum not yet thrown). The bro's kicks reach
		// the mouse and the stash as the engine's overlap at his foot would, and the gum's landing and pick-up are the
		// engine's animation event and trigger contact (the start types no second player's lines). The kicked mouse throws
		// its gum, which is picked up once; the stash's first kick only shakes it, the next find it and pay a mushroom each
		// for two seconds. On the next visit both stay paid.
		[Fact]
		public void NFLsGumAndStashPayOnce()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SlotBiomeData.PersistentBiomeData.NF.Landing landing = SaveManager.I.activeSlot.persistentBiomeData.nf.landing;
			landing.sceneState = NFL_SceneState.Usual;
			Boot();
			int gums = GumDataManager.I.count;
			(NFL_Mouse mouse, KickableMaster stash, LND_BroController bro) = Visit();

			mouse.GetComponent<KickableMaster>().Kick(bro);
			NFL_Gum gum = (NFL_Gum)Get(mouse, "_gum");
			Assert.Equal(NFL_Gum.State.OnGround, landing.gumState);
			Assert.False(mouse.gameObject.activeSelf);
			Message(gum, "AnimEvent_JumpEnd");
			Collider2D trigger = (Collider2D)Get(gum, "_trigger");
			Assert.True(trigger.enabled);
			Message(bro, "OnTriggerEnter2D", trigger);
			Message(bro, "OnTriggerEnter2D", trigger);
			Assert.Equal(NFL_Gum.State.Received, landing.gumState);
			Assert.Equal(gums + 1, GumDataManager.I.count);

			stash.Kick(bro);
			Assert.Equal(100, ItemManager.I.money);
			stash.Kick(bro);
			stash.Kick(bro);
			Assert.True(SaveManager.I.activeSlot.mushroomStashStorage.isFound[BiomeName.NightForest]);
			Assert.Equal(102, (int)SaveManager.I.activeSlot.itemStorage.money);
			Frames(130);
			stash.Kick(bro);
			Assert.Equal(102, ItemManager.I.money);

			(NFL_Mouse later, KickableMaster laterStash, _) = Visit();
			Assert.True(later.gameObject.activeSelf);
			Assert.False(((NFL_Gum)Get(later, "_gum")).gameObject.activeSelf);
			later.GetComponent<KickableMaster>().Kick(bro);
			laterStash.Kick(bro);
			laterStash.Kick(bro);
			Assert.Equal(NFL_Gum.State.Received, landing.gumState);
			Assert.Equal(gums + 1, GumDataManager.I.count);
			Assert.Equal(102, ItemManager.I.money);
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

		// NFL loaded from the start: its gum's mouse, its stash and the bro.
		private static (NFL_Mouse, KickableMaster, LND_BroController) Visit()
		{
			SceneLoadManager.I.LoadScene(SceneName.NFL);
			Frames(3);
			Transform root = NFL_Manager.I.transform;
			return (root.GetComponentInChildren<NFL_Mouse>(true), root.GetComponentInChildren<LND_KickableEmptyResponseStash>(true).GetComponent<KickableMaster>(),
				(LND_BroController)Get(NFL_Manager.I, "_bro._bro"));
		}

		// A message the engine sends (an animation event, a trigger contact).
		private static void Message(object target, string name, params object[] values)
		{
			target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, values);
		}
	}
}
