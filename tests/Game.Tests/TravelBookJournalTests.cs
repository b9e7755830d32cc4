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
		// The photo is unlocked through TravelBookManager.UnlockPhoto (the race's own unlock needs its obstacle reached); NFL
		// is past its introductions (its world unlocked).
		// Typed lines: the backpack's key (Key_I) goes to the world's bag button, Use opens the backpack, NextItem its art
		// tab, Use on its travel book slot the journal; Use posts and Use opens the photo; Back closes it, Back the journal,
		// Back the backpack.
		[Fact]
		public void APhotoUnlockedInARaceShowsInTheJournalOpenedByATypedLineInTheLandingsBackpack()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot => slot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual, typed);
				ItemManager.I.AlterShopItemState(kBooster);
				ItemManager.I.AlterShopItemState(kBrake);
				ItemManager.I.AlterShopItemState(kBrake);
				SceneLoadManager.I.LoadScene(SceneName.NFR);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
				TravelBookManager.I.UnlockPhoto(ContentName.WF_Photo_Lake);
				SceneLoadManager.I.LoadScene(SceneName.NFL);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 600));
				EngineLoop.RunUntil(() => false, kDeltaTime, 60);
				InputZoneManager zones = (InputZoneManager)Fields.Get(NFL_Manager.I, "_zoneManager");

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
				TravelBookPhoto photo = Array.Find(journal.GetComponentsInChildren<TravelBookPhoto>(true), p => p.contentName == ContentName.WF_Photo_Lake);
				Assert.Equal(ContentState.Unlocked, photo.state);
				Texture texture = ((RawImage)Fields.Get(photo, "_image")).texture;
				Assert.NotNull(texture);
				Assert.Same(TravelBookManager.I.GetTexture(ContentName.WF_Photo_Lake), texture);

				// The new photo is highlighted: Use posts it, Use again opens it (its copy, grown to the centre, shows the texture).
				Press(typed, "Use");
				Assert.Equal(ContentState.Posted, TravelBookManager.I.GetContentState(ContentName.WF_Photo_Lake));
				Press(typed, "Use");
				RawImage copy = (RawImage)Fields.Get(photo, "_copyImage");
				Assert.True(copy.gameObject.activeInHierarchy);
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
