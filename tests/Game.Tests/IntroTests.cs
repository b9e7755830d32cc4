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

				// The stand-in's car does not drive itself: the test moves it on as the engine would.
				BaseVehicleController car = BaseRaceManager.I.vehicle;
				for (int i = 0; i < 900 && Time.timeScale > 0.5f; i++)
				{
					car.transform.position += new Vector3(0.1f, 0f, 0f);
					EngineLoop.Step(kDeltaTime);
				}
				Assert.True(EngineLoop.RunUntil(() => Time.timeScale == 0f, kDeltaTime, 120));
				Assert.True(car.transform.position.x > 20f);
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
				Assert.Equal(SceneName.Tutorial, loader.sceneToLoad);
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}
	}
}
