/*
 * Checks that notifications pushed in one frame are shown by a hand-built receiver one at a time,
 * in priority order. The constructor registers an InputManager prefab at the Resources path that
 * is looked up, MakeReceiver wires the receiver's private fields by reflection, and the test steps
 * the engine loop while recording each new text.
 */
using System.Collections.Generic;
using System.Reflection;
using Localization;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.UI;

	[Collection("Engine")]
	public class NotificationTests : SaveFolderTest, System.IDisposable
	{
		/// <summary>
		/// A 60 fps frame.
		/// </summary>
		private const float kDeltaTime = 1f / 60f;

		public NotificationTests()
		{
			// The texts come from LocalizationManager, which takes the options' language: OptionsManager listens to
			// HardwareManager, which needs the InputManager prefab.
			GameObject prefab = EngineLoop.CreatePrefab("InputManager");
			prefab.AddComponent<InputManager>();
			Resources.Register("Prefabs/Managers/InputManager", prefab);
		}

		void System.IDisposable.Dispose()
		{
			// Runs the base cleanup, then empties the Resources registry so the registered prefab
			// does not leak into other tests.
			this.Dispose();
			Resources.ClearRegistry();
		}

		private static void Set(BaseNotificationReceiver receiver, string name, object value)
		{
			// The fields are private to BaseNotificationReceiver, so they are looked up on that
			// type rather than on the derived receiver.
			typeof(BaseNotificationReceiver).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(receiver, value);
		}

		// A receiver as a scene holds it: a frame with a text, an icon, a canvas group and the icon containers.
		private static Text MakeReceiver()
		{
			GameObject root = new GameObject("Receiver");
			root.SetActive(false);
			AutoSubscribeNotificationReceiver receiver = root.AddComponent<AutoSubscribeNotificationReceiver>();
			GameObject frame = new GameObject("Frame", typeof(RectTransform));
			frame.transform.SetParent(root.transform, false);
			Text text = frame.AddComponent<Text>();
			Set(receiver, "_canvasGroup", root.AddComponent<CanvasGroup>());
			Set(receiver, "_frame", frame.GetComponent<RectTransform>());
			Set(receiver, "_localizable", frame.AddComponent<LocalizableAdvanced>());
			Set(receiver, "_icon", frame.AddComponent<Image>());
			Set(receiver, "_simpleContainer", ScriptableObject.CreateInstance<SimpleNotificationContainer>());
			root.SetActive(true);
			return text;
		}

		private static SimpleNotification Note(string key, params string[] values)
		{
			// Placeholders are set only when values are passed; otherwise the key's text is used
			// as it is.
			LocalizableAdvanced.Data data = new LocalizableAdvanced.Data { formatKey = key };
			if (values.Length > 0)
			{
				data.placeholders = System.Array.ConvertAll(values, v => new LocalizableAdvanced.Placeholder(v));
			}
			return new SimpleNotification(SimpleNotification.Type.Info, data, 0.1f);
		}

		[Fact]
		public void PushedNotificationsReachTheReceiverOneAtATimeHighestPriorityFirst()
		{
			Text text = MakeReceiver();
			NotificationManager manager = NotificationManager.I;

			// Pushed in one frame: the Default queue holds one, so the later Default push replaces the first.
			manager.Push(Note("Notification_BugReportSendFail"));
			manager.Push(Note("Notification_PetDiscovered"), NotificationPriority.GameplayTaskDone);
			manager.Push(Note("Notification_Player2_Uses", "Keyboard"), NotificationPriority.HardwareInputChange);
			manager.Push(Note("Notification_Player1_Uses", "Pad"), NotificationPriority.HardwareInputChange);
			manager.Push(Note("Notification_BugReportSendSuccess"));
			manager.Push(Note("Notification_Controller_Connected", "Pad"), NotificationPriority.High);

			List<string> shown = new List<string>();
			// 600 frames is ten seconds at kDeltaTime, the time the test allows for every
			// notification to appear.
			for (int frame = 0; frame < 600; frame++)
			{
				EngineLoop.Step(kDeltaTime);
				// A text is recorded only when it is not empty and differs from the last one
				// recorded, so each notification counts once and blank gaps between them are
				// skipped.
				if (text.text != (shown.Count > 0 ? shown[shown.Count - 1] : null) && !string.IsNullOrEmpty(text.text))
				{
					shown.Add(text.text);
				}
			}

			// High comes first, then the two HardwareInputChange notes in push order, then
			// GameplayTaskDone, then the surviving Default note. The failed-send note is missing
			// because the later Default push replaced it.
			Assert.Equal(new[] { "Pad connected", "Player 2 uses Keyboard", "Player 1 uses Pad", "New pet discovered!", "Bug report sent" }, shown);
		}
	}
}
