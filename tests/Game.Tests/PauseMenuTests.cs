using System;
using System.IO;
using System.Reflection;
using MasterMenuInternal;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class PauseMenuTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const BindingFlags kFields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		private static object Get(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, kFields | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field.GetValue(owner);
				}
			}
			throw new MissingFieldException(name);
		}


		private static void Confirm(MasterMenuPopup.Name name)
		{
			MasterMenuPopup popup = ((MasterMenuController)Get(MasterMenu.I, "_controller")).popupController[name];
			Assert.True(popup.gameObject.activeSelf);
			((UIBacklightButton[])Get(popup, "_buttons"))[0].button.onClick.Invoke();
		}

		[Fact]
		public void PauseMenuResumesLeavesTheRaceForItsLandingAndAbandonsTheSessionToMaster()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
				IngameTable table = controller.ingameTable;

				// A journey begun (the active slot's), a race loaded, the menu slid away to the pause table.
				SaveManager.I.activeSlot.vehicleDamage = 3;
				SceneLoadManager.I.LoadScene(SceneName.KCR);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCR, kDeltaTime, 10));
				MasterMenu.I.SlideDownAndHide();
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 300));
				Assert.Same(table, controller.tableSlider.activeTable);

				// Paused (a player's master-menu button, as the race's zone takes it), then resumed.
				MasterMenu.I.Show();
				Assert.Equal(MasterMenuState.Open, MasterMenu.I.state);
				Assert.Equal(0f, Time.timeScale);
				table.ResumeGame();
				Assert.Equal(MasterMenuState.Closed, MasterMenu.I.state);
				Assert.Equal(1f, Time.timeScale);

				// Paused again; leaving the race asks first, then tells the race and goes to its landing.
				bool left = false;
				MasterMenu.I.leaveRaceButton.onLeave += () => left = true;
				MasterMenu.I.Show();
				table.ConfirmLeaveRace();
				Confirm(MasterMenuPopup.Name.LeaveRace);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCL && MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));
				Assert.True(left);

				// Paused again; abandoning the session asks first, then goes back to the Master scene and clears the session.
				MasterMenu.I.Show();
				table.GoToJourneySelection();
				Confirm(MasterMenuPopup.Name.AbandonSession);
				Assert.True(EngineLoop.RunUntil(() => SaveManager.I.activeSlot.vehicleDamage == 0, kDeltaTime, 600));
				Assert.Equal(SceneName.Master, SceneLoadManager.I.currentSceneName);
				Assert.Equal(MasterMenuState.Closed, MasterMenu.I.state);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
