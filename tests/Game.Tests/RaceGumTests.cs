// The co-op gum bubble of a race: the second player blows one of the slot's gums around the vehicle, and it shields
// it from one obstacle hit.
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;
using Obstacles.RockInternal;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceGumTests : SaveFolderTest, IDisposable
	{
		public RaceGumTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// The race's gum manager (Resources prefab) in co-op, the second player in control: while its counter is hidden a
		// use does nothing; shown, a use spends one gum of the slot and blows the bubble (the vehicle shielded: the next
		// obstacle hit does no damage and pops it at the frame's end); the hit after that damages again.
		[Fact]
		public void TheSecondPlayersGumShieldsTheVehicleFromOneHitAndCostsOneGum()
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			BaseVehicleController vehicle = RaceVehicleTests.Loader(manager).Load();
			Fields.Set(manager, "_vehicle", vehicle);
			Fields.Set(manager, "_rootCanvasGroup", new GameObject("RootCanvas").AddComponent<CanvasGroup>());
			BodyTriggerController body = (BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger");

			GumManager prefab = RaceStage.Prefab<GumManager>("RaceGumManager", 2);
			Fields.Set(prefab, "_prefab", RaceStage.Prefab<Gum>("Gum"));
			Fields.Set(prefab, "_uiPrefab", RaceStage.Prefab<GumUIPiece>("GumUIPiece"));
			Fields.Set(prefab, "_tip", RaceStage.Prefab<SingleSpriteRendererTip>("GumTip"));
			Resources.Register("Prefabs/Managers/RaceGumManager", prefab.gameObject);
			GumDataManager.I.count = 2;
			CoopManager.I.state = CoopState.Secondary;

			List<bool> states = new List<bool>();
			Action<bool> onState = states.Add;
			Gum.onStateChange += onState;
			try
			{
				GumManager.I.TryUse();
				Assert.Equal(2, GumManager.I.count);
				Assert.False(Gum.isBeingUsed);

				GumManager.I.Show(true);
				GumManager.I.TryUse();
				Assert.Equal(1, GumDataManager.I.count);
				Assert.True(Gum.isBeingUsed);
				Assert.Equal(new[] { true }, states);

				RaceStage.Send(body, "OnTriggerEnter2D", Rock("Rock1"));
				Assert.Equal(0, vehicle.damage);
				EngineLoop.Step(RaceStage.kDeltaTime);
				Assert.False(Gum.isBeingUsed);
				Assert.Equal(new[] { true, false }, states);

				RaceStage.Send(body, "OnTriggerEnter2D", Rock("Rock2"));
				Assert.Equal(1, vehicle.damage);
			}
			finally
			{
				Gum.onStateChange -= onState;
			}
		}

		private static Collider2D Rock(string name)
		{
			GameObject gameObject = new GameObject(name) { tag = "Damager" };
			Collider2D collider = gameObject.AddComponent<BoxCollider2D>();
			RaceStage.Fill(gameObject.AddComponent<RockDamager>(), gameObject.transform, 2);
			return collider;
		}
	}
}
