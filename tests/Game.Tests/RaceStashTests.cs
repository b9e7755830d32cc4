using System;
using System.Reflection;
using DALRITRO.Items;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceStashTests : SaveFolderTest, IDisposable
	{
		private const int kBooster = 10;

		// The shop's one tool (Resources), the booster, and a slot that bought two of them.
		public RaceStashTests()
		{
			RaceStage.Open();
			ToolItemPreset booster = ScriptableObject.CreateInstance<ToolItemPreset>();
			RaceStage.Fill(booster, null, 0);
			Fields.Set(booster, "_id", kBooster);
			Fields.Set(booster, "_cost", 30);
			Fields.Set(booster, "_access", ItemAccess.Open);
			Fields.Set(booster, "_state", ItemState.Buy);
			Fields.Set(booster, "_probability", 1f);
			Fields.Set(booster, "_isNormalizable", true);
			Fields.Set(booster, "_modName", (ModificatorNameStableEnum)ModificatorName.Booster);
			Fields.Set(booster, "_unlockInBiome", (BiomeNameStableEnum)BiomeName.NightForest);
			ToolItemPresetContainer tools = ScriptableObject.CreateInstance<ToolItemPresetContainer>();
			Fields.Set(Fields.Get(tools, "_items"), "_list", new[] { booster });
			Resources.Register("ScriptableObjects/ToolItemPresetContainer", tools);
			ItemManager.I.AlterShopItemState(kBooster);
			ItemManager.I.AlterShopItemState(kBooster);
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// The race's power-up generator draws from its stash, which the race fills from the slot's items: the two
		// boosters are drawn, then none is left to draw; each one the riders use is taken off the slot's items at once.
		[Fact]
		public void ThePowerupStashDrawsTheSlotsItemsAndUsesComeOffThem()
		{
			ToolItem tool = SaveManager.I.activeSlot.itemStorage.tools[kBooster];
			Assert.Equal(2, tool.amount);
			GameObject holder = new GameObject("Modificators");
			UsualModificatorStash stash = holder.AddComponent<UsualModificatorStash>();
			UsualModificatorGenerator generator = holder.AddComponent<UsualModificatorGenerator>();
			Fields.Set(generator, "_stash", stash);

			generator.Init();
			Assert.Equal(2, stash.totalAmount);
			Assert.True(generator.canGenerate);
			Assert.Equal(ModificatorName.Booster, generator.Generate());
			stash.UseModificator(ModificatorName.Booster);
			Assert.Equal(1, tool.amount);
			Assert.Equal(1, stash.totalAmount);
			Assert.Equal(ModificatorName.Booster, generator.Generate());
			Assert.False(generator.canGenerate);
			stash.UseModificator(ModificatorName.Booster);
			Assert.Equal(0, tool.amount);

			// Leaving the race writes the stash back: the slot keeps what was used up.
			stash.UpdateItemManager();
			Assert.Equal(0, ItemManager.I.GetModItem(ModificatorName.Booster).amount);
		}
	}
}
