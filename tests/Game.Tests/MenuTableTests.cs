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
	public class MenuTableTests : SaveFolderTest, IDisposable
	{
		private const float kDeltaTime = 1f / 60f;

		private readonly TextReader stdin = Console.In;
		private readonly TypedLines typed = new TypedLines();

		public MenuTableTests()
		{
			Console.SetIn(this.typed);
		}

		public new void Dispose()
		{
			this.typed.lines.CompleteAdding();
			Console.SetIn(this.stdin);
			base.Dispose();
		}

		// The start booted into a landing (KCL) with the menu slid down to its pause table. The menu prefab also gets, as
		// it holds it, a debug table (the start's menu has none).
		private MasterMenuController BootIntoALanding()
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			GameObject prefab = Resources.Load<GameObject>("Prefabs/MasterMenu/MasterMenu");
			typeof(Start.Supplies).GetMethod("FillAll", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[]
			{
				prefab.GetComponent<MasterMenu>(), prefab.transform, new[]
				{
					"/DebugResetTable:DebugResetTable+RectTransform+Canvas+CanvasGroup@_controller._tableRoot",
					"/DebugResetTable._resetAchBacklight._button+Image",
				},
			});
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			this.typed.Type("");
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
			SceneLoadManager.I.LoadScene(SceneName.KCL);
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCL, kDeltaTime, 10));
			MasterMenu.I.SlideDownAndHide();
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 300));
			return (MasterMenuController)Get(MasterMenu.I, "_controller");
		}

		// A button pressed through the console (the start presses the named action for a frame), then a few frames.
		private void Press(string action)
		{
			this.typed.Type(action);
			EngineLoop.RunUntil(() => false, kDeltaTime, 4);
		}

		[Fact]
		public void ThePauseButtonOpensThePauseTableInALandingAndPressedAgainResumes()
		{
			MasterMenuController controller = this.BootIntoALanding();
			IngameTable table = controller.ingameTable;

			this.Press("Button_Start"); // the pause action
			Assert.Equal(MasterMenuState.Open, MasterMenu.I.state);
			Assert.Same(table, controller.tableSlider.activeTable);
			Assert.Equal(0f, Time.timeScale);

			this.Press("Button_Start");
			Assert.Equal(MasterMenuState.Closed, MasterMenu.I.state);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void ExitToDesktopAsksFirstBackReturnsToThePauseTableAndConfirmingStartsTheQuit()
		{
			MasterMenuController controller = this.BootIntoALanding();
			IngameTable table = controller.ingameTable;
			MasterMenuTable exit = controller.tableSlider[MasterMenuTable.Name.ExitConfirmation];
			DoubleButtonInputZone zone = (DoubleButtonInputZone)Get(exit, "_inputZone");
			this.Press("Button_Start"); // paused

			// The pause table's exit (down past the journey selection) slides to the confirmation, whose zone takes the
			// input; back returns to the pause table.
			this.Press("Down");
			this.Press("Down");
			this.Press("Use");
			Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == exit && zone.isUnlocked, kDeltaTime, 120));
			Assert.Same(zone, controller.inputZoneManager.currentZone);
			this.Press("Back");
			Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == table, kDeltaTime, 120));

			// Asked again and confirmed with the focused left button: the quit locks the menu's input and shows the saving mark.
			this.Press("Down");
			this.Press("Down");
			this.Press("Use");
			Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == exit && zone.isUnlocked, kDeltaTime, 120));
			this.Press("Use");
			Assert.False(zone.isUnlocked);
			Assert.True((float)Get(SaveIndicator.I, "_timeLeft") > 0f);
		}

		[Fact]
		public void LeavingTheChallengeAsksFirstThenClosesTheMenuAndTellsTheChallenge()
		{
			MasterMenuController controller = this.BootIntoALanding();
			bool left = false;
			MasterMenu.I.leaveChallengeButton.onLeave += () => left = true;
			this.Press("Button_Start"); // paused

			controller.ingameTable.ConfirmLeaveChallenge();
			MasterMenuPopup popup = controller.popupController[MasterMenuPopup.Name.LeaveChallenge];
			Assert.True(popup.gameObject.activeSelf);
			Assert.False(left);
			((UIBacklightButton[])Get(popup, "_buttons"))[0].button.onClick.Invoke(); // confirm, at the end of the frame
			EngineLoop.Step(kDeltaTime);
			Assert.True(left);
			Assert.False(popup.gameObject.activeSelf);
			Assert.Equal(MasterMenuState.Closed, MasterMenu.I.state);
		}

		[Fact]
		public void ACreditsLineHighlightedFadesAndGrowsWhileTheMenuPausesTheGameAndLeftReturns()
		{
			// A credits line as the credits table holds it: its text, its backlight, a color fader and a scaler.
			GameObject line = new GameObject("CreditsLine", typeof(RectTransform));
			line.SetActive(false);
			line.AddComponent<UnityEngine.UI.Image>();
			OptionsCreditsItemFader fader = line.AddComponent<OptionsCreditsItemFader>();
			Set(fader, "_duration", (FloatReference)0.5f);
			Set(fader, "_normalColor", (ColorReference)Color.black);
			Set(fader, "_highlightedColor", (ColorReference)Color.white);
			OptionsCreditsItemScaler scaler = line.AddComponent<OptionsCreditsItemScaler>();
			Set(scaler, "_duration", (FloatReference)0.5f);
			Set(scaler, "_normalScale", (Vector3Reference)Vector3.one);
			Set(scaler, "_highlightedScale", (Vector3Reference)(Vector3.one * 1.2f));
			UIBacklightButton backlight = line.AddComponent<UIBacklightButton>();
			Set(backlight, "_button", line.AddComponent<UnityEngine.UI.Button>());
			OptionsCreditsItem item = line.AddComponent<OptionsCreditsItem>();
			Set(item, "_backlight", backlight);
			Set(item, "_effectors", new OptionsCreditsItemEffector[] { fader, scaler });
			line.SetActive(true);
			UnityEngine.UI.Graphic text = line.GetComponent<UnityEngine.UI.Graphic>();
			Assert.Equal(Color.black, text.color);

			// The open menu stops game time; the highlight's effects run on real time.
			Time.timeScale = 0f;
			backlight.Show();
			EngineLoop.Run(40, kDeltaTime);
			Assert.Equal(Color.white, text.color);
			Assert.Equal(Vector3.one * 1.2f, line.transform.localScale);
			backlight.Hide();
			EngineLoop.Run(40, kDeltaTime);
			Assert.Equal(Color.black, text.color);
			Assert.Equal(Vector3.one, line.transform.localScale);
		}

		[Fact]
		public void TheDebugTablesGoWithTheirSliderOnceTheMenuIsMade()
		{
			MasterMenuController controller = this.BootIntoALanding();
			Assert.True(controller.debugTableSlider == null);
			Assert.True(controller.tableSlider[MasterMenuTable.Name.DebugReset] == null);
		}
	}
}
