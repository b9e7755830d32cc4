// The options progress table: a slot with progress is cleared, after its confirmation popup, through the game's table.
using System;
using System.IO;
using System.Reflection;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class OptionsProgressTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const BindingFlags kFields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;

		private static FieldInfo FieldOf(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, kFields);
				if (field != null)
				{
					return field;
				}
			}
			throw new MissingFieldException(name);
		}

		private static T Get<T>(object owner, string name)
		{
			return (T)FieldOf(owner, name).GetValue(owner);
		}

		private static void Set(object owner, string name, object value)
		{
			FieldOf(owner, name).SetValue(owner, value);
		}

		private static UIBacklightButton NewButton(string name, Transform parent)
		{
			GameObject buttonObject = new GameObject(name, typeof(RectTransform));
			buttonObject.transform.SetParent(parent, false);
			UIBacklightButton backlight = buttonObject.AddComponent<UIBacklightButton>();
			Set(backlight, "_button", buttonObject.AddComponent<UnityEngine.UI.Button>());
			buttonObject.AddComponent<UnityEngine.UI.Image>();
			return backlight;
		}

		// The menu prefab's progress table under the table root, in the start's table syntax (as the prefab holds it), its
		// input zone in the table zone pool, its slot-clearing popup in the popup pool and the card prefab's own
		// RectTransform; set before the menu is first made from the prefab.
		private static void AddProgressTableToTheMenuPrefab()
		{
			GameObject prefab = Resources.Load<GameObject>("Prefabs/MasterMenu/MasterMenu");
			MasterMenuController controller = Get<MasterMenuController>(prefab.GetComponent<MasterMenu>(), "_controller");
			GameObject tableObject = new GameObject("OptionsProgressTable", typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup));
			tableObject.transform.SetParent(controller.tableRoot, false);
			OptionsProgressTable table = tableObject.AddComponent<OptionsProgressTable>();
			typeof(Start.Supplies).GetMethod("FillAll", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { table, tableObject.transform, new[]
			{
				"_content",
				"_slots[1]._portrait+RectTransform",
				"_cardSlideSoundContainer",
				"_inputZone:OptionsProgressInputZone",
			} });
			MasterMenuBaseInputZone zone = Get<MasterMenuBaseInputZone>(table, "_inputZone");
			Set(zone, "_name", (ZoneNameStableEnum)ZoneName.MasterMenuTableOptionsProgress);
			zone.transform.SetParent(Get<RectTransform>(controller.inputZoneManager, "_tableZonePool"), false);
			MasterMenuCharacterPortrait portrait = Get<MasterMenuCharacterPortrait>(Get<OptionsProgressSlot[]>(table, "_slots")[0], "_portrait");
			UIBacklightButton portraitButton = portrait.gameObject.AddComponent<UIBacklightButton>();
			Set(portraitButton, "_button", portrait.gameObject.AddComponent<UnityEngine.UI.Button>());
			portrait.gameObject.AddComponent<UnityEngine.UI.Image>();

			GameObject popupObject = new GameObject("SlotClearing", typeof(RectTransform), typeof(CanvasGroup));
			popupObject.transform.SetParent(Get<RectTransform>(controller.popupController, "_popupPool"), false);
			MasterMenuPopup popup = popupObject.AddComponent<MasterMenuPopup>();
			Set(popup, "_name", MasterMenuPopup.Name.SlotClearing);
			Set(popup, "_buttons", new[] { NewButton("Confirm", popupObject.transform), NewButton("Cancel", popupObject.transform) });

			controller.slotCardController.cardPrefabContainer[SlotCardColor.Brown].gameObject.AddComponent<RectTransform>();
		}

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
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				AddProgressTableToTheMenuPrefab();
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
				MasterMenuController controller = Get<MasterMenuController>(MasterMenu.I, "_controller");
				OptionsProgressTable table = (OptionsProgressTable)controller.tableSlider[MasterMenuTable.Name.OptionsProgress];
				OptionsProgressSlot slot = Get<OptionsProgressSlot[]>(table, "_slots")[0];
				Assert.NotNull(Get<MasterMenuSlotCard>(slot, "_card"));
				Assert.True(controller.slotCardController[SlotCardColor.Brown]);

				controller.tableSlider.SlideTo(MasterMenuTable.Name.OptionsProgress);
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == table, kDeltaTime, 120));

				// Picked: the popup asks first; confirmed, the slot is cleared and saved, its card drops and its color is free.
				slot.Select();
				MasterMenuPopup popup = controller.popupController[MasterMenuPopup.Name.SlotClearing];
				Assert.True(popup.gameObject.activeSelf);
				Assert.Equal(TutorialState.Intro, SaveManager.I.GetSlot(0).tutorialState);
				Get<UIBacklightButton[]>(popup, "_buttons")[0].button.onClick.Invoke();
				Assert.Equal(TutorialState.None, SaveManager.I.GetSlot(0).tutorialState);
				Assert.False(controller.slotCardController[SlotCardColor.Brown]);
				Assert.True(EngineLoop.RunUntil(() => Get<MasterMenuSlotCard>(slot, "_card") == null, kDeltaTime, 300));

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
