using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.UI;

	[Collection("Engine")]
	public class BugReportTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		[Fact]
		public void TypedF6OpensTheFormAndItsSendFailsWithANotice()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			bool opened = false;
			Action<bool> onOpened = open => opened |= open;
			BugReportManager.reportFormOpened += onOpened;
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				EngineLoop.RunUntil(() => false, kDeltaTime, 120);
				BugReportManager form = BugReportManager.I;
				CanvasGroup group = (CanvasGroup)Fields.Get(form, "_formCanvasGroup");
				Assert.Equal(0f, group.alpha);

				typed.Type("Key_F6");
				Assert.True(EngineLoop.RunUntil(() => opened, kDeltaTime, 60));
				Assert.Equal(1f, group.alpha);
				Assert.Equal(0f, Time.timeScale);

				// The form's buttons are clicked with the mouse: the console's pointer line.
				typed.Type("Click SendButton");
				object receiver = Fields.Get(Fields.Get(MasterMenu.I, "_controller"), "_notificationReceiver");
				Text text = ((Component)Fields.Get(receiver, "_localizable")).GetComponent<Text>();
				// The stand-in's client refuses every send: the form closes and the "send failed" notice shows.
				Assert.True(EngineLoop.RunUntil(() => text.text == "Bug report could not be sent", kDeltaTime, 120));
				Assert.Equal(0f, group.alpha);
				// The refusal comes on a later frame than the send and hides the progress panel shown meanwhile.
				Assert.Equal(0f, ((CanvasGroup)Fields.Get(form, "_progressCanvasGroup")).alpha);

				// Opened again, its cancel closes it: time runs as before (the title's menu, shown meanwhile, holds it) and the
				// players take input again.
				float timeScale = Time.timeScale;
				typed.Type("Key_F6");
				Assert.True(EngineLoop.RunUntil(() => group.alpha == 1f, kDeltaTime, 60));
				typed.Type("Click CancelButton");
				Assert.True(EngineLoop.RunUntil(() => group.alpha == 0f, kDeltaTime, 5));
				Assert.Equal(timeScale, Time.timeScale);
				Assert.True(InputManager.I.primaryPlayer.isActive);
			}
			finally
			{
				BugReportManager.reportFormOpened -= onOpened;
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
