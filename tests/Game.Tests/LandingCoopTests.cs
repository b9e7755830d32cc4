// Tests of the landings' co-op second player (LND_BroManager), from the program's start.
using System;
using DALRITRO.Landings;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using static LandingStoryTests;

	[Collection("Engine")]
	public class LandingCoopTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		private Rewired.Joystick pad;

		// A thumb pressing a pad's first button every other physics step.
		private sealed class PadPresser : MonoBehaviour
		{
			public Rewired.Joystick pad;

			private void FixedUpdate()
			{
				this.pad.SetButton(0, !this.pad.GetButton(0));
			}
		}

		// Player one takes his pad at the title and player two what is left (the keyboard); co-op is still shut. On the first landing
		// the story opens co-op (after the shop's introduction): the second player's bro starts appearing half a second
		// later and is the shared, active bro once his appear animation has ended (the animation event, called as the
		// engine would).
		[Fact]
		public void ASecondPlayerOnALandingBringsTheBroIn()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.AfterShopPresentation;
			Boot();
			Rewired.Joystick pad = this.pad = Rewired.ReInput.controllers.AddJoystick("Pad", Guid.NewGuid(), 2);
			PadPresser presser = new GameObject("Thumb").AddComponent<PadPresser>();
			presser.pad = pad;
			bool open = EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600);
			Object.Destroy(presser.gameObject);
			pad.SetButton(0, false);
			Assert.True(open);
			Assert.NotEqual(InputType.None, InputManager.I.secondaryPlayerInternal.type);
			MasterMenu.I.Hide(0f, true);
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));
			Assert.Equal(CoopMode.None, CoopManager.I.mode);

			SceneLoadManager.I.LoadScene(SceneName.NFL);
			Assert.True(EngineLoop.RunUntil(() => NFL_Manager.I != null, kDeltaTime, 600));
			Frames(2);
			Assert.Equal(CoopMode.Coop, CoopManager.I.mode);
			LND_BroController bro = (LND_BroController)Get(NFL_Manager.I, "_bro._bro");
			Assert.Equal(BroState.Inactive, BroManager.I.state);
			Frames(30);
			Assert.Equal(BroState.Appearing, BroManager.I.state);
			Assert.False(bro.isReady);
			typeof(LND_BroController).GetMethod("AnimEvent_AppearEnd", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(bro, null);
			Frames(1);
			Assert.Equal(BroState.Active, BroManager.I.state);
			Assert.True(bro.isReady);
		}
	}
}
