// The pause menu from typed lines: in a landing it opens, resumes and abandons the session to the title; in a race it leaves
// the race for its landing.
using System;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class PauseMenuTests : SaveFolderTest, IDisposable
	{
		private const float kDeltaTime = 1f / 60f;

		private readonly TextReader stdin = Console.In;
		private TypedLines typed = new TypedLines();

		public new void Dispose()
		{
			this.typed.lines.CompleteAdding();
			Console.SetIn(this.stdin);
			base.Dispose();
		}

		private void Press(string line)
		{
			JourneyTests.Press(this.typed, line);
		}

		// A journey of slot 0 past the tutorial, in the steppe, saved in an earlier run; this run continues it by typed
		// lines (the title, its highlighted portrait, play) into its landing.
		private MasterMenuController ContinueIntoTheLanding()
		{
			SaveManager.I.CreateSlot(0, SlotCardColor.Brown);
			SaveManager.I.SelectSlot(0);
			SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
			SaveManager.I.activeSlot.biomeName.value = BiomeName.Steppe;
			EngineLoop.Reset();
			Console.SetIn(this.typed);
			MasterMenuController controller = JourneyTests.BootToOpenMenu(this.typed);
			JourneyTests.PickAndPlay(this.typed, controller);
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.STL && MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));
			Assert.Equal(0, SaveManager.I.activeSlotID);
			return controller;
		}

		[Fact]
		public void InALandingThePauseMenuOpensResumesAndAbandonsTheSessionToTheTitle()
		{
			MasterMenuController controller = this.ContinueIntoTheLanding();
			SaveManager.I.activeSlot.vehicleDamage = 3;

			this.Press("Button_Start");
			Assert.Equal(MasterMenuState.Open, MasterMenu.I.state);
			Assert.Same(controller.ingameTable, controller.tableSlider.activeTable);
			Assert.Equal(0f, Time.timeScale);
			this.Press("Use"); // resume, the highlighted button
			Assert.Equal(MasterMenuState.Closed, MasterMenu.I.state);
			Assert.Equal(1f, Time.timeScale);

			// Paused again: down past the hidden leave buttons to the journey selection, which asks first.
			this.Press("Button_Start");
			this.Press("Down");
			this.Press("Use");
			Assert.True(controller.popupController[MasterMenuPopup.Name.AbandonSession].gameObject.activeSelf);
			this.Press("Use");
			Assert.True(EngineLoop.RunUntil(() => SaveManager.I.activeSlot.vehicleDamage == 0, kDeltaTime, 600));
			Assert.Equal(SceneName.Master, SceneLoadManager.I.currentSceneName);
		}

		[Fact]
		public void InARaceThePauseMenuLeavesTheRaceForItsLanding()
		{
			MasterMenuController controller = this.ContinueIntoTheLanding();
			bool left = false;
			MasterMenu.I.leaveRaceButton.onLeave += () => left = true;
			// The steppe's boss race, loaded as the landing's race starter loads it.
			SceneLoadManager.I.LoadScene(SceneName.STB);
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.STB, kDeltaTime, 10));
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.leaveRaceButton.state, kDeltaTime, 600));

			// Paused through the race's zone; down to leave the race, which asks first.
			this.Press("Button_Start");
			Assert.Equal(MasterMenuState.Open, MasterMenu.I.state);
			this.Press("Down");
			this.Press("Use");
			Assert.True(controller.popupController[MasterMenuPopup.Name.LeaveRace].gameObject.activeSelf);
			this.Press("Use");
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.STL && MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));
			Assert.True(left);
		}
	}
}
