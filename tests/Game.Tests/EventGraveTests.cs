using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The red mountains' closing scene at the grave (RMF), after their boss.</summary>
	[Collection("Engine")]
	public class EventGraveTests : SaveFolderTest
	{
		// The boss race's switcher goes on to RMF (RMB's, Destination.Next, as its win does). The opening fade over, Chu's
		// stand-up clip ends and the intro dialogue plays: its phrases turn the camera to the cave, walk Chu in and fade to the
		// grave (shown), where the grave dialogue's phrase ends the scene: the biome-complete achievement is earned and the end eclipse
		// loads the next biome's landing, KCL. The scene takes no input (its world zone only opens the pause menu).
		[Fact]
		public void TheGraveSceneIsPlayedFromTheBossRaceToTheNextLanding()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				RMF_Manager manager = EventScenes.ByRoute<RMF_Manager>(typed, SceneName.RMB, SceneName.RMF);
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
				Console.SetIn(stdin);
			}
		}
	}
}
