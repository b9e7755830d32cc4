using System;
using DALRITRO.Items;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	/// <summary>The item manager's trade rules over the start's shop items, in a game started in slot 1 (first biome, 100
	/// mushrooms).</summary>
	[Collection("Engine")]
	public class ShopTests : SaveFolderTest
	{
		// The booster (10 mushrooms) and the two cars (the handicraft in use, the ghost at 50).
		private const int kTool = 100, kHandicraft = 200, kGhost = 201;

		public ShopTests()
		{
			BossScenes.BootIntoSlot();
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
				// A tool is bought, not equipped: it stays on sale; refunded at three quarters of its cost (7), once.
				items.AlterShopItemState(kTool);
				ToolItem tool = storage.tools[kTool];
				Assert.Equal(1, tool.amount);
				Assert.Equal(90, lastMoneyEvent);
				Assert.Equal(ItemState.Buy, tool.state);
				Assert.True(items.RefundShopItem(tool));
				Assert.False(items.RefundShopItem(tool));
				Assert.Equal(97, (int)storage.money);

				// Buying a car equips it and releases the one in use; an owned one is equipped again by its press.
				items.AlterShopItemState(kGhost);
				Assert.Equal(47, (int)storage.money);
				Assert.Equal(ItemState.Use, storage.gears[CarName.Handicraft].state);
				items.AlterShopItemState(kHandicraft);
				Assert.Equal(ItemState.Using, storage.gears[CarName.Handicraft].state);
				Assert.Equal(ItemState.Use, storage.gears[CarName.Ghost].state);
				Assert.Equal(CarName.Handicraft, SaveManager.I.activeSlot.carName.value);
			}
			finally
			{
				ItemManager.onMoneyAmountChanged -= onMoney;
			}

			// The slot is saved with the purchases and read back in the next session.
			EngineLoop.Reset();
			storage = SaveManager.I.activeSlot.itemStorage;
			Assert.Equal(47, (int)storage.money);
			Assert.Equal(ItemState.Use, storage.gears[CarName.Ghost].state);
			Assert.Equal(47, ItemManager.I.money);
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
			Assert.True(items.SubMoney(95));
			items.UpdateShopItemBuyState(tool);
			Assert.Equal(ItemState.CantBuy, tool.state);

			items.AlterShopItemState(kTool);
			Assert.Equal(0, tool.amount);
			Assert.Equal(5, (int)storage.money);

			Assert.True(items.AddMoney(5));
			items.UpdateShopItemBuyState(tool);
			Assert.Equal(ItemState.Buy, tool.state);
			items.AlterShopItemState(kTool);
			Assert.Equal(1, tool.amount);
			Assert.Equal(0, (int)storage.money);
		}
	}
}
