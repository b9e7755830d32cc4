using System;
using DALRITRO.Landings;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using static LandingStoryTests;

	[Collection("Engine")]
	public class LandingCarTests : SaveFolderTest
	{

		// Back from a race, the car is towed in while the repair box waits. Pressing the box stops the tow and the
		// car stands broken (the box asks for repair); the next press repairs it (the box says go); the next one
		// sends it off. Leaving the landing keeps the repaired car in the slot; three kicks break it again.
		[Fact]
		public void TheRepairBoxStopsTheTowRepairsTheCarAndReleasesIt()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			Boot();
			int broken = 0, repaired = 0, goodToGo = 0;
			Action onBroken = () => broken++, onRepair = () => repaired++, onGoodToGo = () => goodToGo++;
			LND_CarManager.onBroken += onBroken;
			LND_CarManager.onRepair += onRepair;
			LND_CarManager.onGoodToGo += onGoodToGo;
			try
			{
				(LND_CarManager car, LND_NeonRepairBox box) = Landing();
				car.Init(LND_CarState.IsBeingPulled);
				box.Init(LND_RepairBoxState.Wait);
				Transform repairBoxParent = (Transform)Get(car, "_repairBoxParent");

				box.OnPress();
				Assert.Equal(1, broken);
				Assert.Equal(LND_RepairBoxState.Repair, Get(box, "_state"));
				Assert.NotNull(repairBoxParent.GetComponentInChildren<LND_CarController>());

				box.OnPress();
				Assert.Equal(1, repaired);
				Assert.Equal(LND_RepairBoxState.Go, Get(box, "_state"));
				Assert.Equal(0, goodToGo);

				box.OnPress();
				Assert.Equal(1, goodToGo);

				Object.Destroy(car.gameObject);
				Frames(1);
				Assert.True(SaveManager.I.activeSlot.isCarRepaired);

				// The next visit: the car is read as repaired; the player kicks it three times.
				(LND_CarManager next, _) = Landing();
				next.Init();
				LND_CarController controller = next.GetComponentInChildren<LND_CarController>();
				controller.OnKickEvent();
				controller.OnKickEvent();
				Assert.Equal(1, broken);
				controller.OnKickEvent();
				Assert.Equal(2, broken);
				Object.Destroy(next.gameObject);
				Frames(1);
				Assert.False(SaveManager.I.activeSlot.isCarRepaired);
			}
			finally
			{
				LND_CarManager.onBroken -= onBroken;
				LND_CarManager.onRepair -= onRepair;
				LND_CarManager.onGoodToGo -= onGoodToGo;
			}
		}

		// A slot driving the ghost car, back on the first landing from a race: the start's landing spawns the ghost car,
		// whose body hides while its spirit flies it to the repair box; there the car stands broken (the box asks for
		// the repair) and the repair brings the body back.
		[Fact]
		public void TheGhostCarIsFlownToTheRepairBoxByItsSpirit()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual;
			SaveManager.I.activeSlot.carName = CarName.Ghost;
			Boot();
			RegisterQuests(Quest(QuestName.NF_Mushrooms, QuestType.General, BiomeName.NightForest));

			SceneLoadManager.I.LoadScene(SceneName.NFL);
			Frames(3);
			GameObject body = (GameObject)Get(NFL_Manager.I, "_car._car._subRoot");
			LND_BaseRepairBox box = (LND_BaseRepairBox)Get(NFL_Manager.I, "_repairBox");
			Assert.False(body.activeSelf);
			Assert.Equal(LND_RepairBoxState.Repair, Get(box, "_state"));

			box.OnPress();
			Assert.True(body.activeSelf);
			Assert.Equal(LND_RepairBoxState.Go, Get(box, "_state"));
		}

		// The car of the slot's name, as the container's prefab holds it.
		private static LND_CarController Car(CarName name)
		{
			LND_CarController car = EngineLoop.CreatePrefab("Car").AddComponent<LND_CarController>();
			Set(car, "_carName", (CarNameStableEnum)name);
			Set(car, "_root", car.transform);
			Set(car, "_animator", car.gameObject.AddComponent<Animator>());
			Set(car, "_kickable", car.gameObject.AddComponent<KickableMaster>());
			Set(car, "_sideCar", new GameObject("SideCar"));
			((GameObject)Get(car, "_sideCar")).transform.SetParent(car.transform, false);
			LND_CarAudioController audio = car.gameObject.AddComponent<LND_CarAudioController>();
			foreach (string source in new[] { "_repairSource", "_ignitionSource", "_engineSource" })
			{
				Set(audio, source, car.gameObject.AddComponent<AudioSource>());
			}
			Set(car, "_audioControl", audio);
			Set(car, "_hornRingsCanvas", car.gameObject.AddComponent<Canvas>());
			Set(car, "_animControl", car.gameObject.AddComponent<LND_CarAnimationController>());
			return car;
		}

		// A landing's car and repair box as its scene holds them.
		private static (LND_CarManager, LND_NeonRepairBox) Landing()
		{
			LND_CarManager car = new GameObject("Car").AddComponent<LND_CarManager>();
			foreach (string point in new[] { "_chuParent", "_repairBoxParent", "_spiritParent", "_spiritStartPoint", "_spiritEndPoint" })
			{
				Transform transform = new GameObject(point).transform;
				transform.SetParent(car.transform, false);
				Set(car, point, transform);
			}
			Set(car, "_breakCarAch", ScriptableObject.CreateInstance<SimpleAchievement>());
			LND_CarContainer.Cars cars = new LND_CarContainer.Cars();
			Set(cars, "_list", new[] { Car(SaveManager.I.activeSlot.carName.value) });
			Set(car, "_container", Container<LND_CarContainer>("_cars", cars));

			GameObject boxObject = new GameObject("RepairBox");
			boxObject.AddComponent<BoxCollider2D>();
			LND_NeonRepairBox box = boxObject.AddComponent<LND_NeonRepairBox>();
			Set(box, "_kickable", boxObject.AddComponent<KickableMaster>());
			Set(box, "_animator", boxObject.AddComponent<Animator>());
			return (car, box);
		}
	}
}
