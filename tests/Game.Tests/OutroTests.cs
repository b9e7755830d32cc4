/*
 * Boots the game, loads the outro and steps frames until its first stage stops waiting, then
 * checks the stage's effects and that Achievements.json names GameComplete. A second boot must
 * read that achievement back and keep it once when it is triggered again. Standard input is an
 * empty reader throughout and is restored in finally.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class OutroTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		private static void BootIntoOutro()
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			SceneLoadManager.I.LoadScene(SceneName.Outro);
			Assert.True(EngineLoop.RunUntil(() => OutroManager.I != null, kDeltaTime, 10));
		}

		[Fact]
		public void TheOutroPlaysItsEventsAndItsAchievementIsKeptForTheNextRunOnce()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				BootIntoOutro();
				OutroBaseStage stage = ((OutroBaseStage[])Fields.Get(OutroManager.I, "_stages"))[0];
				// Allows up to 60 * 120 steps of a sixtieth of a second, two minutes of game time,
				// for the dialogue to finish.
				Assert.True(EngineLoop.RunUntil(() => !stage.wait.keepWaiting, kDeltaTime, 60 * 120));

				// The dialogue's events ran: the ocean shown, the warm profile blended in, Chu walked to the beach.
				Assert.True(((GameObject)Fields.Get(stage, "_ocean")).activeSelf);
				Assert.Equal(1f, ((UnityEngine.Rendering.PostProcessing.PostProcessVolume)Fields.Get(stage, "_postEffectHot")).weight);
				Transform chu = (Transform)Fields.Get(Fields.Get(stage, "_chu"), "_root");
				// Precision 3 tolerates float drift in the walk's end position.
				Assert.Equal(((Transform)Fields.Get(Fields.Get(stage, "_chu"), "_beachPoint")).position.x, chu.position.x, 3);
				Assert.Contains("GameComplete", File.ReadAllText(this.PathOf("Achievements.json")));

				// The next run reads the achievement back; earning it again keeps it once.
				EngineLoop.Reset();
				BootIntoOutro();
				Assert.Equal(new[] { "GameComplete" }, SaveManager.I.achievements.simpleAchievements.keys.ToArray());
				AchievementProviderManager.I.Trigger("GameComplete");
				Assert.Single(SaveManager.I.achievements.simpleAchievements.keys);
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}
	}
}
