// The travel book from the start: a photo unlocked in a race shows, rendered, in the journal the landing's backpack opens,
// and opens there by typed lines.
using System;
using System.Linq;
using DALRITRO.Items;
using DALRITRO.Landings;
using TravelBook;
using TravelBookInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	[Collection("Engine")]
	public class TravelBookJournalTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const int kBooster = 100, kBrake = 101;

		// A booster and two brakes bought: the backpack opens on its tools tab, one slot per tool held with its count.
		// FBL's arrival, reached from the title by typed lines, unlocks the swamp's photos the player missed, rendered as
		// they are unlocked (the landing's journal was made before).
		// Typed lines: the backpack's key (Key_I) goes to the world's bag button, Use opens the backpack, NextItem its art
		// tab, Use on its travel book slot the journal; Use posts each new content highlighted in turn, Left moves back to the
		// photo, Use opens it; Back closes it, Back the journal, Back the backpack.
		[Fact]
		public void APhotoUnlockedOnArrivalShowsInTheJournalOpenedByATypedLineInTheLandingsBackpack()
		{
			TypedLines typed = new TypedLines();
			System.IO.TextReader stdin = Console.In;
			try
			{
				SaveManager.I.CreateSlot(0, SlotCardColor.Brown);
				SaveManager.I.SelectSlot(0);
				SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
				SaveManager.I.activeSlot.biomeName.value = BiomeName.Final;
				SaveManager.I.activeSlot.persistentBiomeData.fb.landing.sceneState = FBL_SceneState.Arrival;
				Console.SetIn(typed);
				MasterMenuInternal.MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
				ItemManager.I.AlterShopItemState(kBooster);
				ItemManager.I.AlterShopItemState(kBrake);
				ItemManager.I.AlterShopItemState(kBrake);
				JourneyTests.PickAndPlay(typed, controller);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.FBL && Object.FindObjectOfType<LND_WorldZone>()?.isUnlocked == true, kDeltaTime, 60 * 20));
				InputZoneManager zones = (InputZoneManager)Fields.Get(FBL_Manager.I, "_zoneManager");

				Press(typed, "Key_I");
				Press(typed, "Use");
				Assert.Equal(ZoneName.InventoryToolTab, Zone(zones));
				Array tabs = (Array)Fields.Get(LND_ItemInventory.I, "_tabs");
				InventoryToolSlot[] toolSlots = (InventoryToolSlot[])Fields.Get(tabs.GetValue(0), "_slots");
				Assert.Equal(new[] { "1", "2" }, toolSlots.Take(2).Select(s => ((Text)Fields.Get(s, "_countText")).text));
				Assert.False(toolSlots[2].gameObject.activeSelf);
				Press(typed, "NextItem");
				Assert.Equal(ZoneName.InventoryArtTab, Zone(zones));
				Press(typed, "Use");
				Assert.Equal(ZoneName.TravelBook, Zone(zones));

				object artTab = tabs.GetValue(1);
				TravelBookController journal = (TravelBookController)Fields.Get(artTab, "_travelBook");
				TravelBookPhoto photo = Array.Find(journal.GetComponentsInChildren<TravelBookPhoto>(true), p => p.contentName == ContentName.SW_Photo_Flowers);
				Assert.Equal(ContentState.Unlocked, photo.state);
				Texture texture = ((RawImage)Fields.Get(photo, "_image")).texture;
				Assert.NotNull(texture);
				Assert.Same(TravelBookManager.I.GetTexture(ContentName.SW_Photo_Flowers), texture);

				// Each new content highlighted in turn, the rest locked: Use posts the swamp's prehistory, the photo, the
				// yeties' and the event's; then Left, Left back to the photo, Use opens it.
				Press(typed, "Use");
				Press(typed, "Use");
				Assert.Equal(ContentState.Posted, TravelBookManager.I.GetContentState(ContentName.SW_Photo_Flowers));
				Press(typed, "Use");
				Press(typed, "Use");
				Press(typed, "Left");
				Press(typed, "Left");
				Press(typed, "Use");
				RawImage copy = (RawImage)Fields.Get(photo, "_copyImage");
				Assert.True(EngineLoop.RunUntil(() => copy.gameObject.activeInHierarchy, kDeltaTime, 300));
				Assert.Same(texture, copy.texture);
				Press(typed, "Back");
				Assert.False(copy.gameObject.activeInHierarchy);

				Press(typed, "Back");
				Assert.Equal(ZoneName.InventoryArtTab, Zone(zones));
				Press(typed, "Back");
				Assert.Equal(ZoneName.World, Zone(zones));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		private static ZoneName Zone(InputZoneManager zones) => ((InputZone)Fields.Get(zones, "_currentZone")).zoneName;

		private static void Press(TypedLines typed, string line)
		{
			typed.Type(line);
			EngineLoop.RunUntil(() => false, kDeltaTime, 30);
		}
	}
}
