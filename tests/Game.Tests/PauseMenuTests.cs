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


		// The menu prefab's pause table, in the start's table syntax (as the prefab holds it), and its confirmation popups
		// under the popup pool; set before the menu is first made from the prefab.
		private static void AddPauseTableToTheMenuPrefab()
		{
			GameObject prefab = Resources.Load<GameObject>("Prefabs/MasterMenu/MasterMenu");
			MasterMenu menu = prefab.GetComponent<MasterMenu>();
			typeof(Start.Supplies).GetMethod("FillAll", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { menu, prefab.transform, new[]
			{
				"_controller._cameraLowPoint",
				"_controller._ingameTable+RectTransform+Canvas+CanvasGroup@_controller._tableRoot",
				"_controller._ingameTable._content",
				"_controller._ingameTable._inputZone:IngameInputZone@_controller._inputZoneManager._tableZonePool",
				"_controller._ingameTable._inputZone._resumeBacklight._button+Image",
				"_controller._ingameTable._inputZone._defaultRouteBacklight=_controller._ingameTable._inputZone._resumeBacklight",
				"_controller._ingameTable._leaveRaceButton",
				"_controller._ingameTable._leaveChallengeButton",
				"_controller._ingameTable._leaveRaceEclipsePreset",
				"_controller._ingameTable._leaveSessionInEclipsePreset",
				"_controller._ingameTable._leaveSessionOutEclipsePreset",
			} });
			object zone = Get(Get(Get(menu, "_controller"), "_ingameTable"), "_inputZone");
			Set(zone, "_name", (ZoneNameStableEnum)ZoneName.MasterMenuTableIngame);
			RectTransform pool = (RectTransform)Get(Get(Get(menu, "_controller"), "_popupController"), "_popupPool");
			foreach (MasterMenuPopup.Name name in new[] { MasterMenuPopup.Name.AbandonSession, MasterMenuPopup.Name.LeaveRace })
			{
				GameObject popupObject = new GameObject(name.ToString(), typeof(RectTransform), typeof(CanvasGroup));
				popupObject.transform.SetParent(pool, false);
				MasterMenuPopup popup = popupObject.AddComponent<MasterMenuPopup>();
				Set(popup, "_name", name);
				UIBacklightButton[] buttons = new UIBacklightButton[2];
				for (int i = 0; i < buttons.Length; i++)
				{
					GameObject buttonObject = new GameObject("Button" + i, typeof(RectTransform));
					buttonObject.transform.SetParent(popupObject.transform, false);
					buttons[i] = buttonObject.AddComponent<UIBacklightButton>();
					Set(buttons[i], "_button", buttonObject.AddComponent<UnityEngine.UI.Button>());
					Set(buttons[i], "_raycastGraphic", buttonObject.AddComponent<UnityEngine.UI.Image>());
				}
				Set(popup, "_buttons", buttons);
			}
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
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				AddPauseTableToTheMenuPrefab();
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
				MasterMenuController controller = (MasterMenuController)Get(MasterMenu.I, "_controller");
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
