using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The crystal cave challenge (KCE), played from the start: crystals locked by the lasers form the snake, the whale, then the crow.</summary>
	[Collection("Engine")]
	public class EventCrystalTests : SaveFolderTest
	{
		// The race's gate goes on to KCE (KCR's switcher, Destination.Next). Chu arrives, the intro sends the spoloh into the
		// generator, which turns on: the wheel at red, the main crystal's laser up at the yellow crystal. Use at red locks
		// nothing (the yellow takes only a yellow beam). Each round the player turns the free laser (Left, Right: 15 degrees a
		// line), moves the wheel to the crystal's colour (Key_Tab) and locks it (Use): the snake (yellow, green), the whale
		// (blue, the yellow mini its crack let out, green), the crow (the green mini, blue). The crow formed, the skull's art is
		// presented and unlocked, the photo unlocked, the challenge stored complete, and KCL loads.
		[Fact]
		public void TheConstellationsAreLockedFromTheRaceToTheEndWithTypedKeys()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				KCE_Manager manager = EventScenes.ByGate<KCE_Manager>(typed, BiomeName.KeleCity, SceneName.KCR, SceneName.KCE, kDone);
				Assert.False(ItemManager.I.IsArtUnlocked(ArtName.Skull));
				KCE_Pattern pattern = manager.pattern;
				KCE_Laser main = Object.FindObjectOfType<KCE_MainLaser>();
				KCE_Crystal[] crystals = (KCE_Crystal[])Fields.Get(Object.FindObjectOfType<KCE_CrystalsManager>(), "_crystals");

				TurnedOn(pattern, main);
				Assert.Equal(KCE_Color.Red, main.currentColor);
				EventScenes.Press(typed, "Use");
				Assert.Equal(1, pattern.elementCount);
				Assert.False(crystals[1].isStuck);
				Lock(typed, 1, crystals[1]);
				Lock(typed, 1, crystals[2], "Left", "Left", "Left");
				// The snake formed: the generator turns off, the blue crystal lets out the yellow mini.
				Assert.True(((KCE_MiniCrystal)crystals[4]).isDropped);

				TurnedOn(pattern, main);
				Lock(typed, 3, crystals[3], "Right", "Right", "Right");
				Lock(typed, 2, crystals[4]);
				Lock(typed, 1, crystals[2], "Left", "Left", "Left", "Left", "Left", "Left");
				Assert.True(((KCE_MiniCrystal)crystals[5]).isDropped);
				Assert.False(pattern.isCompleted);

				TurnedOn(pattern, main);
				Lock(typed, 2, crystals[5], "Right", "Right", "Right", "Right", "Right", "Right");
				Lock(typed, 1, crystals[3], "Left", "Left", "Left");
				Assert.True(pattern.isCompleted);

				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "KCL", EventScenes.kDeltaTime, 60 * 60));
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.kc.challenge.isComplete);
				EventScenes.AssertEnded(ArtName.Skull, TravelBook.ContentName.KC_Photo_Event);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// From the race's gate, the generator turned on and nothing typed: its on state's time passes, its animator cuts the
		// wire (the cut state's behaviour), the spoloh flies out, the wire's fail line ends in the fade and KCL loads, no art.
		[Fact]
		public void AWireIsCutWhenNoConstellationIsFormedInTime()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			int cut = -1;
			Action<int> onCut = wire => cut = wire;
			KCE_WireCut.onWireCut += onCut;
			try
			{
				KCE_Manager manager = EventScenes.ByGate<KCE_Manager>(typed, BiomeName.KeleCity, SceneName.KCR, SceneName.KCE, kDone);
				TurnedOn(manager.pattern, Object.FindObjectOfType<KCE_MainLaser>());
				Assert.True(EngineLoop.RunUntil(() => cut == 0, EventScenes.kDeltaTime, 60 * 61));
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "KCL", EventScenes.kDeltaTime, 60 * 30));
				Assert.False(ItemManager.I.IsArtUnlocked(ArtName.Skull));
			}
			finally
			{
				KCE_WireCut.onWireCut -= onCut;
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// The KC main quests the gate requires done.
		private static readonly QuestName[] kDone = { QuestName.KC_MushroomJuice, QuestName.KC_Spices };

		// The generator turned on (the spoloh in it): the main crystal the pattern's first, the wheel at red, the main laser on.
		private static void TurnedOn(KCE_Pattern pattern, KCE_Laser main)
		{
			Assert.True(EngineLoop.RunUntil(() => pattern.elementCount == 1 && main.isEnabled, EventScenes.kDeltaTime, 60 * 60));
		}

		// The free laser turned by the lines, the wheel moved on by so many colours (a move lasts its clip's second), Use: the
		// crystal locked.
		private static void Lock(TypedLines typed, int moves, KCE_Crystal crystal, params string[] turns)
		{
			EventScenes.Press(typed, turns);
			for (int i = 0; i < moves; i++)
			{
				EventScenes.Press(typed, "Key_Tab");
				EventScenes.Frames(60);
			}
			EventScenes.Press(typed, "Use");
			Assert.True(crystal.isStuck, crystal.name);
		}
	}
}
