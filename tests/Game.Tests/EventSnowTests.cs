using System;
using System.IO;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The white forest's closing scene (WFE), from the race's crash to the landing.</summary>
	[Collection("Engine")]
	public class EventSnowTests : SaveFolderTest
	{
		// The Ghost chosen, the race's crash goes on to WFE (WFR's switcher, Destination.Next, as its event controller ends).
		// Starting, the scene stores the challenge Finished, puts the Ghost's prefab (of the scene's two) under the cars'
		// parent. Chu and the polar bear walk toward each other; their
		// meeting (the bear's trigger) stops the bear, whose spin and hands-up end (its clip's events) play its two lines,
		// present the map art (unlocked) and load WFL. The scene takes no keys: nothing is typed in it.
		[Fact]
		public void TheBearMeetsChuPresentsTheMapAndTheLandingLoads()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				WFE_Manager manager = EventScenes.ByRoute<WFE_Manager>(typed, SceneName.WFR, SceneName.WFE, slot => slot.carName = CarName.Ghost);
				SaveSlot slot = SaveManager.I.activeSlot;
				Assert.Equal(WFE_Helper.State.Finished, slot.persistentBiomeData.wf.challenge.state);
				Transform parent = (Transform)EventScenes.Get(EventScenes.Get(manager, "_carManager"), "_parent");
				WFE_Car car = Assert.Single(parent.GetComponentsInChildren<WFE_Car>());
				Assert.Equal(CarName.Ghost, car.carName);
				Assert.False(ItemManager.I.IsArtUnlocked(ArtName.Map));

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
