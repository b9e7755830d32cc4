using System;
using System.Reflection;
using DALRITRO.Items;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class ShopTests : SaveFolderTest
	{
		private const int kTool = 10, kHandicraft = 20, kGhost = 21;

		// The shop's assets as the Resources folder holds them: one tool, and two cars for the first biome.
		public ShopTests()
		{
			ToolItemPreset tool = Preset<ToolItemPreset>(kTool, 30, ItemState.Buy);
			Set(tool, "_modName", (ModificatorNameStableEnum)ModificatorName.Booster);
			Set(tool, "_unlockInBiome", (BiomeNameStableEnum)BiomeName.NightForest);
			ToolItemPresetContainer tools = ScriptableObject.CreateInstance<ToolItemPresetContainer>();
			Set(Get(tools, "_items"), "_list", new[] { tool });
			Resources.Register("ScriptableObjects/ToolItemPresetContainer", tools);

			GearItemPreset handicraft = Preset<GearItemPreset>(kHandicraft, 0, ItemState.Use);
			Set(handicraft, "_carName", (CarNameStableEnum)CarName.Handicraft);
			GearItemPreset ghost = Preset<GearItemPreset>(kGhost, 50, ItemState.Buy);
			Set(ghost, "_carName", (CarNameStableEnum)CarName.Ghost);
			GearItemPresetContainer.BiomeItems row = new GearItemPresetContainer.BiomeItems();
			Set(row, "_biomeName", (BiomeNameStableEnum)BiomeName.NightForest);
			GearItemPresetContainer.GearItemPresetList list = new GearItemPresetContainer.GearItemPresetList();
			Set(list, "_list", new[] { handicraft, ghost });
			Set(row, "_presets", list);
			GearItemPresetContainer gears = ScriptableObject.CreateInstance<GearItemPresetContainer>();
			Set(Get(gears, "_items"), "_list", new[] { row });
			// The engine enables an asset after deserializing it: the rows are read then.
			typeof(BaseKeyValueContainer<BiomeName, GearItemPreset[]>).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gears, null);
			Resources.Register("ScriptableObjects/GearItemPresetContainer", gears);

			// A game started in slot 1 (first biome, 100 mushrooms).
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
		}

		[Fact]
		public void BuyingRefundingAndEquippingLandInTheActiveSlotsItemStorage()
		{
			ItemManager items = ItemManager.I;
			ItemStorage storage = SaveManager.I.activeSlot.itemStorage;
			int lastMoneyEvent = -1;
			Action<int> onMoney = m => lastMoneyEvent = m;
			ItemManager.onMoneyAmountChanged += onMoney;
			try
			{
				// A tool is bought, not equipped: it stays on sale.
				items.AlterShopItemState(kTool);
				ToolItem tool = storage.tools[kTool];
				Assert.Equal(1, tool.amount);
				Assert.Equal(70, items.money);
				Assert.Equal(70, (int)storage.money);
				Assert.Equal(70, lastMoneyEvent);
				Assert.Equal(ItemState.Buy, tool.state);

				// Refunded at three quarters of its cost, once.
				Assert.True(items.RefundShopItem(tool));
				Assert.Equal(0, tool.amount);
				Assert.Equal(70 + 22, (int)storage.money);
				Assert.False(items.RefundShopItem(tool));
				Assert.Equal(92, (int)storage.money);

				// An owned car is equipped; buying another equips it and releases the first.
				items.AlterShopItemState(kHandicraft);
				Assert.Equal(ItemState.Using, storage.gears[CarName.Handicraft].state);
				items.AlterShopItemState(kGhost);
				Assert.Equal(42, (int)storage.money);
				Assert.Equal(ItemState.Using, storage.gears[CarName.Ghost].state);
				Assert.Equal(ItemState.Use, storage.gears[CarName.Handicraft].state);
				Assert.Equal(CarName.Ghost, SaveManager.I.activeSlot.carName.value);
			}
			finally
			{
				ItemManager.onMoneyAmountChanged -= onMoney;
			}

			// The slot is saved with the purchases and read back in the next session.
			EngineLoop.Reset();
			storage = SaveManager.I.activeSlot.itemStorage;
			Assert.Equal(42, (int)storage.money);
			Assert.Equal(ItemState.Using, storage.gears[CarName.Ghost].state);
			Assert.Equal(42, ItemManager.I.money);
		}

		[Fact]
		public void AnItemTooDearCannotBeBoughtUntilTheMoneyIsThere()
		{
			ItemManager items = ItemManager.I;
			ItemStorage storage = SaveManager.I.activeSlot.itemStorage;
			ToolItem tool = storage.tools[kTool];

			// Money is never spent past zero, and only a positive sum is added.
			Assert.False(items.SubMoney(101));
			Assert.False(items.AddMoney(0));
			Assert.True(items.SubMoney(80));
			items.UpdateShopItemBuyState(tool);
			Assert.Equal(ItemState.CantBuy, tool.state);

			items.AlterShopItemState(kTool);
			Assert.Equal(0, tool.amount);
			Assert.Equal(20, (int)storage.money);

			Assert.True(items.AddMoney(10));
			items.UpdateShopItemBuyState(tool);
			Assert.Equal(ItemState.Buy, tool.state);
			items.AlterShopItemState(kTool);
			Assert.Equal(1, tool.amount);
			Assert.Equal(0, (int)storage.money);
		}

		private static T Preset<T>(int id, int cost, ItemState state) where T : ShopItemPreset
		{
			T preset = ScriptableObject.CreateInstance<T>();
			Set(preset, "_id", id);
			Set(preset, "_cost", cost);
			Set(preset, "_access", ItemAccess.Open);
			Set(preset, "_state", state);
			return preset;
		}

	}
}
