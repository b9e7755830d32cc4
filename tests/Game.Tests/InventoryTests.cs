// The race's backpack from the start, over a slot holding tools bought in the first shop, driven by typed lines.
using System;
using System.Linq;
using DALRITRO.Items;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	[Collection("Engine")]
	public class InventoryTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const int kBooster = 100, kBrake = 101;

		// A booster and two brakes bought: the backpack's key (Key_I) opens its body on the tools tab, one slot per tool
		// held with its count, at slow time; NextItem opens the art tab, Use on its travel book slot the journal; Back
		// closes the journal, Back the backpack, and time runs again.
		[Fact]
		public void TheRacesBackpackOpensByItsKeyOnTheToolsAtSlowTimeAndItsArtTabOpensTheJournal()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(null, typed);
				ItemManager.I.AlterShopItemState(kBooster);
				ItemManager.I.AlterShopItemState(kBrake);
				ItemManager.I.AlterShopItemState(kBrake);
				SceneLoadManager.I.LoadScene(SceneName.NFR);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
				EngineLoop.RunUntil(() => false, kDeltaTime, 120);
				InputZoneManager zones = (InputZoneManager)Fields.Get(NFR_Manager.I, "_zoneManager");

				Press(typed, "Key_I");
				Assert.Equal(0.3f, Time.timeScale, 3);
				Assert.Equal(ZoneName.InventoryToolTab, Zone(zones));
				Array tabs = (Array)Fields.Get(RaceInventory.I, "_tabs");
				InventoryToolSlot[] toolSlots = (InventoryToolSlot[])Fields.Get(tabs.GetValue(0), "_slots");
				Assert.Equal(new[] { "1", "2" }, toolSlots.Take(2).Select(s => ((Text)Fields.Get(s, "_countText")).text));
				Assert.False(toolSlots[2].gameObject.activeSelf);

				Press(typed, "NextItem");
				Assert.Equal(ZoneName.InventoryArtTab, Zone(zones));
				Press(typed, "Use");
				Assert.Equal(ZoneName.TravelBook, Zone(zones));
				Assert.True(((CanvasGroup)Fields.Get(Fields.Get(tabs.GetValue(1), "_travelBook"), "_bodyRootCanvasGroup")).alpha > 0f);

				Press(typed, "Back");
				Assert.Equal(ZoneName.InventoryArtTab, Zone(zones));
				Press(typed, "Back");
				Assert.Equal(ZoneName.RaceMain, Zone(zones));
				Assert.Equal(1f, Time.timeScale, 3);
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
