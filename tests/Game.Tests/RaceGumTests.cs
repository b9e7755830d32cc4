// The co-op gum bubble of a race: the second player blows one of the slot's gums around the vehicle, and it shields
// it from one obstacle hit.
using System;
using System.Collections.Generic;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceGumTests : SaveFolderTest
	{
		// KCR loaded from the start, two gums in the slot, its gum manager (the start's Resources prefab) with the second player
		// in control: while the race's UI is hidden (as at a stop) a use does nothing; shown again, a use spends one gum of the slot and blows the
		// bubble (the car shielded: the next hit by one of the race's boxes does no damage and pops it at the frame's end);
		// the hit after that damages again. The boxes' contacts are sent as the engine reports them.
		[Fact]
		public void TheSecondPlayersGumShieldsTheVehicleFromOneHitAndCostsOneGum()
		{
			BossScenes.BootIntoSlot(slot =>
			{
				slot.biomeName = BiomeName.KeleCity;
				slot.gumStorage.count = 2;
			});
			BossScenes.Load<KCR_Manager>(SceneName.KCR);
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			BodyTriggerController body = (BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger");
			CoopManager.I.state = CoopState.Secondary;

			List<bool> states = new List<bool>();
			Action<bool> onState = states.Add;
			Gum.onStateChange += onState;
			try
			{
				BaseRaceManager.I.uiController.HideUI(true);
				GumManager.I.TryUse();
				Assert.Equal(2, GumManager.I.count);
				Assert.False(Gum.isBeingUsed);

				BaseRaceManager.I.uiController.ShowUI(true);
				GumManager.I.TryUse();
				Assert.Equal(1, GumDataManager.I.count);
				Assert.True(Gum.isBeingUsed);
				Assert.Equal(new[] { true }, states);

				BossScenes.Send(body, "OnTriggerEnter2D", RaceDamageTests.Obstacle<RandomBoxObstacle>().GetComponent<Collider2D>());
				Assert.Equal(0, vehicle.damage);
				EngineLoop.Step(BossScenes.kDeltaTime);
				Assert.False(Gum.isBeingUsed);
				Assert.Equal(new[] { true, false }, states);

				BossScenes.Send(body, "OnTriggerEnter2D", RaceDamageTests.Obstacle<RandomBoxObstacle>().GetComponent<Collider2D>());
				Assert.Equal(1, vehicle.damage);
			}
			finally
			{
				Gum.onStateChange -= onState;
			}
		}
	}
}
