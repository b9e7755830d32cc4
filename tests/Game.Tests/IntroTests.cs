using System;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class IntroTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private static readonly string[] kChoose = { "Use", "DPad_Down", "Use", "Use", "DPad_Up", "Use", "DPad_Down", "DPad_Down", "Use" };

		// A new journey picked from the title by typed lines plays the intro: its dialogue blinks the sign, shows the car
		// and at its end goes on to the tutorial race, which marks the slot. The car driven on passes the first totem and the
		// scenario slows time to a stop at the next one. The next session continues the slot in the tutorial race.
		[Fact]
		public void ANewJourneyPlaysTheIntroAndGoesOnToTheTutorialRace()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				JourneyTests.BootToOpenMenu(typed);
				EngineLoop.RunUntil(() => false, kDeltaTime, 120);
				typed.Type("Use");
				EngineLoop.RunUntil(() => false, kDeltaTime, 120);
				typed.Type("Use");
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Intro, kDeltaTime, 600));
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Tutorial, kDeltaTime, 60 * 30));
				Assert.Equal(TutorialState.Race, SaveManager.I.activeSlot.tutorialState);

				// At each stop the scenario waits for a power-up: a typed Use highlights a slot, DPad moves on, the next Use uses it.
				for (int i = 0; i < 60 * 600 && SceneLoadManager.I.currentSceneName != SceneName.NFL; i++)
				{
					if (Time.timeScale == 0f && i % 30 == 0)
						typed.Type(kChoose[i / 30 % kChoose.Length]);
					EngineLoop.Step(kDeltaTime);
				}
				Assert.Equal(SceneName.NFL, SceneLoadManager.I.currentSceneName);
				Assert.Equal(TutorialState.Complete, SaveManager.I.activeSlot.tutorialState);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}

			EngineLoop.Reset();
			Console.SetIn(TextReader.Null);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => SaveManager.I != null, kDeltaTime, 10));
				MasterMenuSceneLoader loader = new MasterMenuSceneLoader();
				loader.ScheduleScene(SaveManager.I.activeSlot);
				Assert.Equal(SceneName.NFL, loader.sceneToLoad);
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}
	}
}
