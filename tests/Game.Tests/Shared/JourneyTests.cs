// The helpers of JourneyTests that other areas' tests use too: every test project compiles this part; the tests
// themselves are in ../JourneyTests.cs.
using System;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	public partial class JourneyTests
	{
		private const float kDeltaTime = 1f / 60f;

		private static T Field<T>(object owner, string name)
		{
			return (T)Fields.Get(owner, name);
		}

		/// <summary>The start booted and the master menu opened by a typed line; its controller.</summary>
		internal static MasterMenuController BootToOpenMenu(TypedLines typed)
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			typed.Type("");
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
			return Field<MasterMenuController>(MasterMenu.I, "_controller");
		}

		/// <summary>A typed line, then a few frames (the start presses it on the next frame and releases it on the one after).</summary>
		internal static void Press(TypedLines typed, string line)
		{
			typed.Type(line);
			EngineLoop.RunUntil(() => false, kDeltaTime, 4);
		}

		/// <summary>The open menu's journey table: the highlighted portrait picked (Use), then, once the confirmation
		/// table shows its play button, played (Use).</summary>
		internal static void PickAndPlay(TypedLines typed, MasterMenuController controller)
		{
			Press(typed, "Use");
			CharacterConfirmationTable table = (CharacterConfirmationTable)controller.tableSlider[MasterMenuTable.Name.CharacterConfirmation];
			UIBacklightButton play = Field<UIBacklightButton>(table, "_playButtonBacklight");
			Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == table && play.isAccessible, kDeltaTime, 300));
			Press(typed, "Use");
		}
	}
}
