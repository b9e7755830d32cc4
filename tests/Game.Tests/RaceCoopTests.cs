// A co-op race from the program's start: player one on a pad, player two on the keyboard.
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceCoopTests : SaveFolderTest, IDisposable
	{
		private const float kDeltaTime = 1f / 60f;
		private const int kBrake = 101;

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

		public new void Dispose()
		{
			if (this.pad != null)
			{
				Rewired.ReInput.controllers.RemoveJoystick(this.pad);
			}
			base.Dispose();
		}

		// Co-op open in the slot, two gums and a brake bought; player one takes his pad at the title, the keyboard is player
		// two's. The race starts in co-op with the gums shown, its car driving on, player one in control; his power-up used
		// (the typed Use) hands control to player two, whose kick (the typed Kick, his keyboard's) spends one of his gums.
		[Fact]
		public void PlayerOnesPowerUpHandsTheRaceToPlayerTwoAndHisGums()
		{
			TypedLines typed = new TypedLines();
			BossScenes.BootIntoSlot(slot =>
			{
				slot.coopAccess = CoopAccess.Unlocked;
				slot.gumStorage.count = 2;
			}, typed);
			try
			{
				ItemManager.I.AlterShopItemState(kBrake);
				this.pad = Rewired.ReInput.controllers.AddJoystick("Pad", Guid.NewGuid(), 2);
				PadPresser presser = new GameObject("Thumb").AddComponent<PadPresser>();
				presser.pad = this.pad;
				bool open = EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600);
				Object.Destroy(presser.gameObject);
				this.pad.SetButton(0, false);
				Assert.True(open);
				MasterMenu.I.Hide(0f, true);
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));

				string faults = RaceDriveTests.Drive(2f, null, () => BossScenes.Load<KCR_Manager>(SceneName.KCR));
				Assert.True(faults.Length == 0, faults);
				Assert.True(BaseRaceManager.I.vehicle.transform.position.x > 3f);
				Assert.Equal(CoopMode.Coop, CoopManager.I.mode);
				Assert.Equal(CoopState.Primary, CoopManager.I.state);

				typed.Type("Use");
				EngineLoop.RunUntil(() => false, kDeltaTime, 3);
				Assert.Equal(CoopState.Secondary, CoopManager.I.state);
				typed.Type("Kick");
				Assert.True(EngineLoop.RunUntil(() => Race.GumManager.I.count == 1 && Race.Gum.isBeingUsed, kDeltaTime, 10));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}
	}
}
