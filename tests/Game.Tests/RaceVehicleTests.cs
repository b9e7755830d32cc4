using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceVehicleTests : SaveFolderTest
	{
		// The damage the slot carries from a boss win is put back on the car only in the new biome's first race: KCR loaded
		// from the start with a damage carried, first as the new biome's race, then as a later one.
		[Fact]
		public void CarriedDamageIsRestoredOnlyWhenEnteringANewBiome()
		{
			BossScenes.BootIntoSlot(slot => slot.biomeName = BiomeName.KeleCity);
			SaveSlot slot = SaveManager.I.activeSlot;
			slot.vehicleDamage = 1;

			slot.isNewBiome = true;
			Assert.Equal(1, BossScenes.Load<KCR_Manager>(SceneName.KCR).vehicle.damage);

			slot.isNewBiome = false;
			BaseRaceManager first = BaseRaceManager.I;
			SceneLoadManager.I.LoadScene(SceneName.KCR);
			Assert.True(EngineLoop.RunUntil(() => first == null && BaseRaceManager.I?.vehicle != null, BossScenes.kDeltaTime, 600));
			Assert.Equal(0, BaseRaceManager.I.vehicle.damage);
		}
	}
}
