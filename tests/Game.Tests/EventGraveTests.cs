using System.Collections.Generic;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The red mountains' closing scene at the grave (RMF), after their boss.</summary>
	[Collection("Engine")]
	public class EventGraveTests : SaveFolderTest
	{
		// The eye boss's race (RMB) past its intro (the slot's story point: its intro played), the player holding a salt: the race
		// hands it out, its shot (Use) shuts the eye, and the car reaches the last marker, whose win goes on to RMF. The opening
		// fade over, Chu's stand-up clip ends and the intro dialogue plays: its phrases turn the camera to the cave, walk Chu in
		// and fade to the grave (shown), where the grave dialogue's phrase ends the scene: the biome-complete achievement is
		// earned and the end eclipse loads the next biome's landing, KCL, the achievement saved. The scene takes no input (its
		// world zone only opens the pause menu).
		[Fact]
		public void TheGraveSceneIsPlayedFromTheBossRaceToTheNextLanding()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = BiomeName.RockyMountains;
					slot.sessionBiomeData.rm.boss.intro = false;
				}, typed);
				ItemManager.I.SetModItemAmount(ModificatorName.Salt, 1);
				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, EventScenes.kDeltaTime, 600));
				MasterMenu.I.SlideDownAndHide();
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, EventScenes.kDeltaTime, 300));
				BossScenes.Load<RMB_Manager>(SceneName.RMB);
				Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<UIModificatorController>() != null, EventScenes.kDeltaTime, 60 * 60));
				typed.Type("Use");
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "RMF", EventScenes.kDeltaTime, 60 * 120));
				EventScenes.Frames(2);
				RMF_Manager manager = Object.FindObjectOfType<RMF_Manager>();
				List<string> earned = SaveManager.I.achievements.simpleAchievements.keys;
				Assert.DoesNotContain("RM_Complete", earned);
				Assert.True(EngineLoop.RunUntil(() => earned.Contains("RM_Complete"), EventScenes.kDeltaTime, 60 * 60));
				Assert.True(((SpriteRenderer)EventScenes.Get(manager, "_graveRenderer")).enabled);
				Assert.Equal("RMF", SceneManager.GetActiveScene().name);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "KCL", EventScenes.kDeltaTime, 60 * 30));
				EventScenes.AssertSaved(() => SaveManager.I.achievements.simpleAchievements.keys.Contains("RM_Complete"));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}
	}
}
