// The options progress table: a slot with progress is cleared, after its confirmation popup, through the game's table.
using System;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class OptionsProgressTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		[Fact]
		public void ASlotWithProgressIsClearedAfterItsPopupIsConfirmedAndItsCardFreed()
		{
			// A journey begun in slot 0 in an earlier session.
			SaveManager.I.CreateSlot(0, SlotCardColor.Brown);
			EngineLoop.Reset();

			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
				OptionsProgressTable table = (OptionsProgressTable)controller.tableSlider[MasterMenuTable.Name.OptionsProgress];
				OptionsProgressSlot slot = ((OptionsProgressSlot[])Fields.Get(table, "_slots"))[0];
				Assert.NotNull(Fields.Get(slot, "_card"));
				Assert.True(controller.slotCardController[SlotCardColor.Brown]);

				controller.tableSlider.SlideTo(MasterMenuTable.Name.OptionsProgress);
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == table, kDeltaTime, 120));

				// Picked: the popup asks first; confirmed, the slot is cleared and saved, its card drops and its color is free.
				slot.Select();
				MasterMenuPopup popup = controller.popupController[MasterMenuPopup.Name.SlotClearing];
				Assert.True(popup.gameObject.activeSelf);
				Assert.Equal(TutorialState.Intro, SaveManager.I.GetSlot(0).tutorialState);
				((UIBacklightButton[])Fields.Get(popup, "_buttons"))[0].button.onClick.Invoke();
				Assert.Equal(TutorialState.None, SaveManager.I.GetSlot(0).tutorialState);
				Assert.False(controller.slotCardController[SlotCardColor.Brown]);
				Assert.True(EngineLoop.RunUntil(() => (MasterMenuSlotCard)Fields.Get(slot, "_card") == null, kDeltaTime, 300));

				// The next session reads the slot empty.
				typed.lines.CompleteAdding();
				EngineLoop.Reset();
				Assert.Equal(TutorialState.None, SaveManager.I.GetSlot(0).tutorialState);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
