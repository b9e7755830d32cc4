// The mushrooms along a usual race's track from the start: the car's collectable taker picks them, each one a mushroom of
// the slot's money, and with the mushroom quest the main quest each rise of the money is a step of it.
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class RaceMushroomTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The mushrooms picked at NFL's callboard (its first task), the race started from the landing and driven on: the car
		// picks the usual mushrooms on the ground ahead, and the rain ones risen once the rain (here a rain drum's) begins; the
		// money rises and the quest's steps count; a crash ends the race back in the landing, and the slot keeps the money.
		[Fact]
		public void ThePickedMushroomsRaiseTheMoneyAndDoTheMushroomQuestsSteps()
		{
			// The race is drawn at random: one seed, so that each run draws the same (here a cloudy race).
			Random.InitState(5);
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot => slot.persistentBiomeData.nf.landing.sceneState = DALRITRO.Landings.NFL_SceneState.Usual, typed);
				SceneLoadManager.I.LoadScene(SceneName.NFL);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 600));
				EngineLoop.RunUntil(() => false, kDeltaTime, 3);
				// The callboard (left of the shop), its first task, back to the shop and down to the repair box: the first Use
				// stops the tow, the next repairs the car, the one once it works starts the race.
				foreach (string line in new[] { "Left", "Use", "Use", "Back", "Right", "Down" })
				{
					typed.Type(line);
					EngineLoop.RunUntil(() => false, kDeltaTime, 3);
				}
				Assert.Equal(QuestName.NF_Mushrooms, QuestManager.I.mainQuest.questName);
				Assert.True(EngineLoop.RunUntil(() =>
				{
					typed.Type("Use");
					return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 150);
				}, kDeltaTime, 10));
				int before = ItemManager.I.money, rainy = 0;
				System.Action onRainy = () => rainy++;
				RainMushroomController.onCollect += onRainy;
				string faults;
				try
				{
					faults = RaceDriveTests.Drive(15f);
				}
				finally
				{
					RainMushroomController.onCollect -= onRainy;
				}

				Assert.True(faults.Length == 0, faults);
				// Usual mushrooms and rain ones picked, each a mushroom more; a step for each, up to the quest's required count.
				int money = ItemManager.I.money;
				Assert.True(rainy >= 1 && money - before > rainy, "money " + before + " to " + money + ", rain mushrooms " + rainy);
				Quest quest = SaveManager.I.activeSlot.questStorage.quests[QuestName.NF_Mushrooms];
				Assert.Equal(System.Math.Min(money - before, quest.requiredStepCount), quest.doneStepCount);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.NFL, kDeltaTime, 60 * 90));
				money = ItemManager.I.money;
				EngineLoop.Reset();
				Assert.Equal(money, (int)SaveManager.I.activeSlot.itemStorage.money);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}
	}
}
