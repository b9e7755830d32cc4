using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The red mountains' closing scene at the grave (RMF).</summary>
	[Collection("Engine")]
	public class EventGraveTests : SaveFolderTest
	{
		// RMF loaded from the booted start (its table gives the achievement's key and an end eclipse from 0 to 1 over 1 s).
		// Its closing dialogue's event ends the scene: the biome-complete achievement is earned at once, the end eclipse
		// fades in over its second, and its end loads the next biome's landing, KCL.
		[Fact]
		public void TheFinalEclipseEarnsTheBiomeAchievementAndLoadsTheNextLanding()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				EventScenes.Boot();
				SceneLoadManager.I.LoadScene(SceneName.RMF);
				Assert.True(EngineLoop.RunUntil(() => RMF_Manager.I != null, 1f / 60f, 10));
				EventScenes.Frames(5);
				List<string> earned = SaveManager.I.achievements.simpleAchievements.keys;
				Assert.DoesNotContain("RM_Complete", earned);

				RMF_Manager.I.FinalEclipse();
				Assert.Contains("RM_Complete", earned);
				EventScenes.Frames(30);
				Assert.Equal("RMF", SceneManager.GetActiveScene().name);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "KCL", 1f / 60f, 60));
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}
	}
}
