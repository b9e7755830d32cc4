using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class StartTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		[Fact]
		public void TheStartBootsToTheTitleAndATypedLineOpensTheMasterMenu()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				// The program's setup with no frames of its own: scenes, Resources, console input, then the Master scene.
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));

				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				// The title waits for a button: the menu stays closed however long nobody presses one.
				EngineLoop.RunUntil(() => false, kDeltaTime, 600); // Main asked the engine to quit: Run would run no frame.
				Assert.Equal(MasterMenuState.Closed, MasterMenu.I.state);

				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
				Assert.True(SaveManager.I.isConsistent && OptionsManager.I.isConsistent);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
