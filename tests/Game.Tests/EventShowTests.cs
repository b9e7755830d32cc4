using System;
using System.Collections.Generic;
using System.IO;
using MasterMenuInternal;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The music show challenge (SWE, SWE_Manager): nothing in the game's code leads into it (SWR's switcher never goes
	/// on to it); the test loads it as the debug tables do.</summary>
	[Collection("Engine")]
	public class EventShowTests : SaveFolderTest
	{
		// The player owns the bell (the wolf's artefact). SWE loaded, the arrival
		// dialogue brings the spoloh and hands Chu to the player, who walks it right with typed steps to the music scene's
		// check point; Chu sits, the show's intro starts the song and opens the world's buttons, the artefact holders. The
		// deerman's holder pressed, the bell's slot shakes (not his) and stays; "Back" closes the inventory. The wolf's holder
		// pressed, the bell opens (watched) and leaves the slots, appears on the stage and the next bell ring installs it; the
		// song's outro ends a perfect show: its achievement, the challenge stored complete, the bell used up, the photo
		// unlocked and ALDAREX loaded, the slot saved.
		[Fact]
		public void TheShowIsWalkedToFromTheRaceAndTheBellGivenToTheWolfWithTypedLines()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(null, typed);
				ItemManager.I.UnlockArt(ArtName.Bell);
				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, EventScenes.kDeltaTime, 600));
				MasterMenu.I.SlideDownAndHide();
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, EventScenes.kDeltaTime, 300));
				SceneLoadManager.I.LoadScene(SceneName.SWE);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SWE", EventScenes.kDeltaTime, 600));
				EventScenes.Frames(2);
				SWE_Manager manager = SWE_Manager.I;

				BaseWalkController walk = ((Component)EventScenes.Get(EventScenes.Get(manager, "_chuManager"), "_walkManager")).GetComponent<BaseWalkController>();
				Assert.True(EngineLoop.RunUntil(() => !walk.isLocked, EventScenes.kDeltaTime, 60 * 30));
				for (int i = 0; i < 60 && !walk.isLocked; i++)
				{
					EventScenes.Press(typed, "Right");
				}
				Assert.True(walk.isLocked);
				InputZone world = manager.zoneManager.GetComponent<SWE_WorldZone>();
				Assert.True(EngineLoop.RunUntil(() => world.isUnlocked, EventScenes.kDeltaTime, 60 * 30));

				SWE_InventoryArtSlot slot = ((SWE_InventoryArtSlot[])EventScenes.Get(SWE_Inventory.I, "_slots"))[0];
				EventScenes.Press(typed, "Use", "Use");
				Assert.Equal(SWE_Musician.Deerman, (SWE_Musician)EventScenes.Get(manager, "_currentMusicianSlot"));
				Assert.True((bool)EventScenes.Get(SWE_Inventory.I, "_isOpened"));
				Assert.Equal(ArtState.New, State(ArtName.Bell));
				EventScenes.Press(typed, "Back", "Right", "Use", "Use");
				Assert.Equal(SWE_Musician.Wolf, (SWE_Musician)EventScenes.Get(manager, "_currentMusicianSlot"));
				Assert.Equal(ArtState.Unlocked, State(ArtName.Bell));
				Assert.True(EngineLoop.RunUntil(() => manager.artefacts.installedArtsCount == 1, EventScenes.kDeltaTime, 60 * 20));
				// Opened again (the deerman's holder, the wolf's now locked), the bell has left the slots.
				EventScenes.Press(typed, "Use");
				Assert.False(slot.gameObject.activeSelf);

				List<string> earned = SaveManager.I.achievements.simpleAchievements.keys;
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "ALDAREX", EventScenes.kDeltaTime, 60 * 90));
				Assert.Contains("SW_PerfectShow", earned);
				Assert.False(ItemManager.I.IsArtUnlocked(ArtName.Bell));
				EventScenes.AssertSaved(() => SaveManager.I.activeSlot.persistentBiomeData.sw.challenge.isComplete
					&& TravelBookManager.I.GetContentState(ContentName.SW_Photo_Event) == ContentState.Unlocked);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		private static ArtState State(ArtName name)
		{
			foreach (DALRITRO.Items.ArtItem art in ItemManager.I.GetAvailableArts())
			{
				if (art.artName == name)
				{
					return art.state;
				}
			}
			return ArtState.Locked;
		}
	}
}
