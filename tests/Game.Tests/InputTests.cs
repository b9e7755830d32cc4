using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class InputTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The start's Main ends by asking the engine to quit, after which EngineLoop.Run runs no frame; RunUntil still does.
		private static void Frames(int count)
		{
			EngineLoop.RunUntil(() => false, kDeltaTime, count);
		}

		// A thumb on a pad's first button, pressing and releasing it every other frame (inside the frame, as a device would).
		private sealed class PadPresser : MonoBehaviour
		{
			public Rewired.Joystick pad;

			private void FixedUpdate()
			{
				this.pad.SetButton(0, !this.pad.GetButton(0));
			}
		}

		[Fact]
		public void AnOpenMasterMenuLeftIdleGoesBackToTheTitle()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				JourneyTests.BootToOpenMenu(typed);

				// Twenty idle seconds keep it open; by thirty-odd it has faded back to the title, which waits for a button.
				Frames(20 * 60);
				Assert.Equal(MasterMenuState.Open, MasterMenu.I.state);
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 15 * 60));
				Frames(120);
				Assert.Equal(MasterMenuState.Closed, MasterMenu.I.state);

				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		[Fact]
		public void ThePadPressedAtTheTitleGoesToPlayerOnePlayerTwoTakesTheBestFreePadOrTheKeyboardAndRumbleFollowsTheSetting()
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			Rewired.Joystick unknown = Rewired.ReInput.controllers.AddJoystick("Pad", Guid.NewGuid(), 2);
			Rewired.Joystick xbox = Rewired.ReInput.controllers.AddJoystick("Xbox pad", new Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115"), 2);

			// The title waits for any controller: the one pressed is player one's.
			PadPresser presser = new GameObject("Thumb").AddComponent<PadPresser>();
			presser.pad = unknown;
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
			Object.Destroy(presser.gameObject);
			unknown.SetButton(0, false);
			InputInternal.InternalInputPlayer one = InputManager.I.primaryPlayerInternal, two = InputManager.I.secondaryPlayerInternal;
			Assert.Equal(InputType.GamepadUnknown, one.type);
			Assert.Equal(InputType.GamepadXbox, two.type);
			Assert.True(Rewired.ReInput.players.GetPlayer(InputInternal.ConstsInternal.kPlayerId[1]).controllers.ContainsController(xbox));

			// Player two's pad unplugged: no free pad is left, so the keyboard; a pad plugged in then is taken.
			Rewired.ReInput.controllers.RemoveJoystick(xbox);
			Assert.Equal(InputType.Keyboard, two.type);
			Rewired.Joystick another = Rewired.ReInput.controllers.AddJoystick("Another pad", Guid.NewGuid(), 2);
			Assert.Equal(InputType.GamepadUnknown, two.type);
			Assert.True(Rewired.ReInput.players.GetPlayer(InputInternal.ConstsInternal.kPlayerId[1]).controllers.ContainsController(another));
			Assert.True(Rewired.ReInput.players.GetPlayer(InputInternal.ConstsInternal.kPlayerId[0]).controllers.ContainsController(unknown));

			// A pad taken rumbles briefly at the vibration setting's force; rumble goes to the players playing only (no co-op: player one).
			Assert.Equal(0.64f, another.GetVibration(0), 3);
			Frames(10);
			SettingsData settings = OptionsManager.I.settings;
			settings.vibrationForce = 0.5f;
			OptionsManager.I.Apply(settings);
			InputManager.I.VibrateAllAssigned(1f, 1f);
			Assert.Equal(0.5f, unknown.GetVibration(0), 3);
			Assert.Equal(0f, another.GetVibration(0));
		}

		// Player one on a pad (pressed at the title) continues a KC journey into its race by typed lines: the obstacle the car
		// hits rumbles the pad (its vibration preset: both motors at half).
		[Fact]
		public void AnObstacleHitInARaceRumblesThePlayersPad()
		{
			SaveManager.I.CreateSlot(0, SlotCardColor.Brown);
			SaveManager.I.SelectSlot(0);
			SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
			SaveManager.I.activeSlot.biomeName.value = BiomeName.KeleCity;
			SaveManager.I.activeSlot.persistentBiomeData.kc.landing.sceneState = DALRITRO.Landings.KCL_SceneState.Usual;
			EngineLoop.Reset();
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				// The race draws its obstacles from the engine's Random (seeded by the clock, kept through the process): a seed
				// whose first obstacle hit is one that rumbles (a stalactite, a cave or a barrel has no rumble).
				Random.InitState(3);
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				Rewired.Joystick pad = Rewired.ReInput.controllers.AddJoystick("Pad", Guid.NewGuid(), 2);
				PadPresser presser = new GameObject("Thumb").AddComponent<PadPresser>();
				presser.pad = pad;
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
				Object.Destroy(presser.gameObject);
				pad.SetButton(0, false);
				JourneyTests.PickAndPlay(typed, (MasterMenuInternal.MasterMenuController)Game.Tests.Fields.Get(MasterMenu.I, "_controller"));
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCL && MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));
				typed.Type("Down");
				for (int i = 0; i < 10 && SceneLoadManager.I.currentSceneName != SceneName.KCR; i++)
				{
					typed.Type("Use");
					EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCR, kDeltaTime, 120);
				}
				Assert.True(EngineLoop.RunUntil(() => BaseRaceManager.I?.vehicle != null, kDeltaTime, 600));
				Assert.Equal(0f, pad.GetVibration(0));
				int hits = 0;
				BaseRaceManager.I.vehicle.onUsualDamage += damager => hits++;

				Assert.True(EngineLoop.RunUntil(() => pad.GetVibration(0) > 0f, kDeltaTime, 60 * 40));
				Assert.Equal(1, hits);
				Assert.Equal(0.5f, pad.GetVibration(1), 3);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
