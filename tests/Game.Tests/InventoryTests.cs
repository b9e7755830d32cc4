// The race's backpack from the start, over a slot holding tools bought in the first shop.
using System;
using System.IO;
using System.Linq;
using DALRITRO.Items;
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

		// A booster and two brakes bought: the bag, shown a second after the race's start, draws all three into its
		// power-up slots; its button (clicked: the stand-in has no pointer) opens the body on the tools tab, one slot per
		// tool held with its count, at slow time; the close button closes it and time runs again.
		[Fact]
		public void TheBagDrawsTheSlotsToolsAndOpensOnTheToolsTabAtSlowTime()
		{
			BossScenes.BootIntoSlot();
			ItemManager.I.AlterShopItemState(kBooster);
			ItemManager.I.AlterShopItemState(kBrake);
			ItemManager.I.AlterShopItemState(kBrake);
			SceneLoadManager.I.LoadScene(SceneName.NFR);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
			EngineLoop.RunUntil(() => false, kDeltaTime, 120);

			InventoryModificatorSlotsController slots = RaceInventory.I.slotsController;
			Assert.Equal(3, slots.countUsedSlots);
			Assert.Equal(new[] { ModificatorName.Booster, ModificatorName.Brake, ModificatorName.Brake },
				slots.slots.Select(s => ((BaseModificator)Fields.Get(s.controller, "_modificator")).type).OrderBy(n => n).ToArray());
			Assert.False(NFR_Manager.I.modificatorGenerator.canGenerate);

			((UIBacklightButton)Fields.Get(RaceInventory.I, "_bagBacklight")).button.onClick.Invoke();
			Assert.Equal(0.3f, Time.timeScale, 3);
			InventoryToolSlot[] toolSlots = (InventoryToolSlot[])Fields.Get(((Array)Fields.Get(RaceInventory.I, "_tabs")).GetValue(0), "_slots");
			Assert.Equal(new[] { "1", "2" }, toolSlots.Take(2).Select(s => ((Text)Fields.Get(s, "_countText")).text));
			Assert.False(toolSlots[2].gameObject.activeSelf);

			((UIBacklightButton[])Fields.Get(RaceInventory.I, "_closeBodyBacklights"))[0].button.onClick.Invoke();
			Assert.Equal(1f, Time.timeScale, 3);
		}
	}
}
