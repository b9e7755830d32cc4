using System;
using System.IO;

namespace Game.Tests
{
	using UnityEngine;

	/// <summary>A fresh GAME_DATA_PATH and an empty engine for each test; both restored after it, with the engine's scene
	/// hook, the Resources a test registered gone and the pads it plugged in unplugged.</summary>
	public abstract class SaveFolderTest : IDisposable
	{
		private readonly string previous;
		private readonly Action<UnityEngine.SceneManagement.Scene> sceneContent = EngineLoop.SceneContent;
		protected readonly string folder;

		protected SaveFolderTest()
		{
			EngineLoop.Reset();
			this.previous = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			this.folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.folder);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", this.folder);
		}

		public void Dispose()
		{
			foreach (Rewired.Joystick pad in new System.Collections.Generic.List<Rewired.Joystick>(Rewired.ReInput.controllers.Joysticks))
			{
				Rewired.ReInput.controllers.RemoveJoystick(pad);
			}
			EngineLoop.Reset();
			EngineLoop.SceneContent = this.sceneContent;
			Resources.ClearRegistry();
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", this.previous);
			Directory.Delete(this.folder, true);
		}

		protected string PathOf(string fileName)
		{
			return Path.Combine(this.folder, fileName);
		}
	}
}
