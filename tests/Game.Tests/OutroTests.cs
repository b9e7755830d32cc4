using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class OutroTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		[Fact]
		public void TheOutroSceneRunsItsStageToTheEndAndGrantsTheGameCompleteAchievement()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				SceneLoadManager.I.LoadScene(SceneName.Outro);
				Assert.True(EngineLoop.RunUntil(() => OutroManager.I != null, kDeltaTime, 10));

				OutroBaseStage stage = ((OutroBaseStage[])typeof(OutroManager).GetField("_stages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(OutroManager.I))[0];
				EngineLoop.RunUntil(() => false, kDeltaTime, 10);
				Assert.True(stage.gameObject.activeSelf);
				Assert.True(stage.wait.keepWaiting);

				Assert.True(EngineLoop.RunUntil(() => !stage.wait.keepWaiting, kDeltaTime, 60 * 60));
				HashSet<string> earned = (HashSet<string>)typeof(AchievementProviderManager).GetField("_triggeredKeys", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AchievementProviderManager.I);
				Assert.Single(earned);
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}
	}
}
