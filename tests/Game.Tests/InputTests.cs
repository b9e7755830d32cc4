using System;
using System.Collections.Concurrent;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class InputTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// Standard input as the test types it: ReadLine waits for the next typed line.
		private sealed class TypedLines : TextReader
		{
			public readonly BlockingCollection<string> lines = new BlockingCollection<string>();

			public override string ReadLine()
			{
				string line;
				return this.lines.TryTake(out line, -1) ? line : null;
			}
		}

		// The start's Main ends by asking the engine to quit, after which EngineLoop.Run runs no frame; RunUntil still does.
		private static void Frames(int count)
		{
			EngineLoop.RunUntil(() => false, kDeltaTime, count);
		}

		[Fact]
		public void AnOpenMasterMenuLeftIdleGoesBackToTheTitle()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				typed.lines.Add("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));

				// Twenty idle seconds keep it open; by thirty-odd it has faded back to the title, which waits for a button.
				Frames(20 * 60);
				Assert.Equal(MasterMenuState.Open, MasterMenu.I.state);
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 15 * 60));
				Frames(120);
				Assert.Equal(MasterMenuState.Closed, MasterMenu.I.state);

				typed.lines.Add("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
