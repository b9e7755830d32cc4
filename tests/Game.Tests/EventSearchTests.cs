using System;
using System.IO;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The point-and-click search of the desert tomb challenge (DDE), played from the start.</summary>
	[Collection("Engine")]
	public class EventSearchTests : SaveFolderTest
	{
		[Fact]
		public void Probe()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(null, typed);
				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, EventScenes.kDeltaTime, 600));
				MasterMenu.I.SlideDownAndHide();
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, EventScenes.kDeltaTime, 300));
				SceneLoadManager.I.LoadScene(SceneName.DDE);
				Assert.True(EngineLoop.RunUntil(() => DDE_Manager.I != null, EventScenes.kDeltaTime, 600));
				DDE_Manager manager = DDE_Manager.I;
				Camera cam = manager.cameraController.wunderCamera.slave.camera;
				for (int i = 0; i < 40; i++)
				{
					EventScenes.Frames(30);
					Console.WriteLine("t=" + i * 0.5f + " state=" + manager.challengeState + " chu=" + manager.chu.transform.position + " cam=" + cam.transform.position + " size=" + cam.orthographicSize + " popup=" + ((CanvasGroup)EventScenes.Get(EventScenes.Get(manager, "_choicePopup"), "_canvasGroup")).alpha);
				}
				EventScenes.Press(typed, "Decline");
				for (int i = 0; i < 20; i++)
				{
					EventScenes.Frames(30);
					Console.WriteLine("t=" + i * 0.5f + " state=" + manager.challengeState + " chu=" + manager.chu.transform.position + " cam=" + cam.transform.position + " size=" + cam.orthographicSize);
				}
				Func<string> st = () => " state=" + manager.challengeState + " keys=" + manager.chu.HasAnyKey() + " cursor=" + ((DDE_VirtualCursor)Object.FindObjectOfType<DDE_VirtualCursor>()).position + " scene=" + SceneManager.GetActiveScene().name + " complete=" + SaveManager.I.activeSlot.persistentBiomeData.dd.challenge.isComplete;
				EventScenes.Press(typed, "Right", "Use");
				Console.WriteLine("A" + st());
				for (int i = 0; i < 14; i++) EventScenes.Press(typed, "Right");
				EventScenes.Press(typed, "Use");
				EventScenes.Frames(90);
				Console.WriteLine("B" + st());
				for (int i = 0; i < 14; i++) EventScenes.Press(typed, "Left");
				EventScenes.Press(typed, "Use");
				Console.WriteLine("C" + st());
				for (int i = 0; i < 40; i++) { EventScenes.Frames(60); Console.WriteLine("D" + i + st()); }
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
