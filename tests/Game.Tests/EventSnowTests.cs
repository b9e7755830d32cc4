using System;
using System.IO;
using System.Linq;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The white forest's challenge, from WFR's crash through its rock to the closing scene (WFE) and the landing.</summary>
	[Collection("Engine")]
	public class EventSnowTests : SaveFolderTest
	{
		// The Ghost chosen, two WF main quests done: WFR's crash (the third hit's, kept alive, the race's music kept) runs the challenge: the car is banged onto a new
		// slope, its rock's trigger stops the race and the rock line opens the bag, which the challenge fills with the pick; Use
		// swings it and breaks the rock, whose pass (the start's one rock) leads on to WFE. Starting, WFE stores the challenge
		// Finished and puts the Ghost's prefab under the cars' parent; Chu and the polar bear walk toward each other, their
		// meeting stops the bear, whose spin and hands-up end (its clip's events) play its two lines, present the map art and
		// load WFL, the slot saved. WFE takes no keys.
		[Fact]
		public void TheRockIsBrokenByThePickAndTheBearPresentsTheMap()
		{
			Random.InitState(7);
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot => { slot.biomeName = BiomeName.WinterForest; slot.carName = CarName.Ghost; }, typed);
				QuestManager.I.CompleteQuest(QuestName.WF_Ashberries);
				QuestManager.I.CompleteQuest(QuestName.WF_Snowmen);
				bool used = false;
				RockObstacle rock = null;
				float music = 0f;
				BossScenes.Load<WFR_Manager>(SceneName.WFR);
				// The car drives into the track's obstacles till their third hit crashes it, kept alive.
				for (int i = 0; i < 60 * 180 && Object.FindObjectOfType<WFE_Manager>() == null; i++)
				{
					EngineLoop.Step(EventScenes.kDeltaTime);
					rock = rock ?? Object.FindObjectsOfType<RockObstacle>().FirstOrDefault(o => !o.isInPool);
					if (Time.timeScale == 0f && !used && RaceInventory.I.slotsController.countUsedSlots > 0)
					{
						used = true;
						music = ((AudioSource)EventScenes.Get(EventScenes.Get(BaseRaceManager.I.audioController, "_ostLoop"), "_source")).volume;
						typed.Type("Use");
					}
				}
				Assert.True(used);
				Assert.Equal(1f, music);
				Assert.Equal(UsualObstaclePassState.Success, rock.passState);

				WFE_Manager manager = Object.FindObjectOfType<WFE_Manager>();
				Assert.NotNull(manager);
				Assert.Equal(WFE_Helper.State.Finished, SaveManager.I.activeSlot.persistentBiomeData.wf.challenge.state);
				Transform parent = (Transform)EventScenes.Get(EventScenes.Get(manager, "_carManager"), "_parent");
				Assert.Equal(CarName.Ghost, Assert.Single(parent.GetComponentsInChildren<WFE_Car>()).carName);
				Component bear = (Component)EventScenes.Get(manager, "_polar");
				BaseDialoguePlayer player = (BaseDialoguePlayer)EventScenes.Get(bear, "_dialoguePlayer");
				Assert.True(EngineLoop.RunUntil(() => player.isPlaying, EventScenes.kDeltaTime, 60 * 30));
				// Stopped where it met Chu, short of midway (it walks from 1 to -1; their boxes are a unit wide).
				Assert.InRange(bear.transform.position.x, 0.4f, 0.6f);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "WFL", EventScenes.kDeltaTime, 60 * 60));
				EventScenes.AssertSaved(() => ItemManager.I.IsArtUnlocked(ArtName.Map)
					&& SaveManager.I.activeSlot.persistentBiomeData.wf.challenge.state == WFE_Helper.State.Finished);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
