// The helpers of RaceDriveTests that other areas' tests use too: every test project compiles this part; the tests
// themselves are in ../RaceDriveTests.cs.
using System;
using System.IO;
using System.Linq;
using Weather;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	public partial class RaceDriveTests
	{
		private const float kDeltaTime = 1f / 60f;

		/// <summary>A game in slot 1 in the biome, the main quest selected (as the landing's board does), the start booted
		/// and the race loaded through the game's scene switch. With tools, the lines typed and twelve bumpers held (as the
		/// shop sells them).</summary>
		internal static void Race(BiomeName biome, SceneName scene, QuestName quest = QuestName.NONE, TypedLines tools = null)
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SaveManager.I.activeSlot.biomeName = biome;
			TextReader stdin = Console.In;
			Console.SetIn((TextReader)tools ?? TextReader.Null);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			}
			finally
			{
				Console.SetIn(stdin);
			}
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			QuestManager.I.SelectMainQuest(quest);
			if (tools != null)
			{
				ItemManager.I.SetModItemAmount(ModificatorName.Bumper, 12);
			}
			string faults = Drive(0f, () => { }, () => BossScenes.Load<BaseUsualRaceManager>(scene));
			Assert.True(faults.Length == 0, faults);
		}

		/// <summary>Runs first, then the frames (the start's own run ended: stepped one by one) until the seconds are up or
		/// until holds; returns what was logged as a fault. With tools, the player types Use every two seconds once the slots
		/// show a held tool (the bumper breaks the boxes and totems that would crash the car).</summary>
		internal static string Drive(float seconds, Action frame = null, Action first = null, Func<bool> until = null, TypedLines tools = null)
		{
			TextWriter stderr = Console.Error;
			StringWriter faults = new StringWriter();
			Console.SetError(faults);
			try
			{
				first?.Invoke();
				for (int i = 0; i < seconds / kDeltaTime && until?.Invoke() != true; i++)
				{
					if (tools != null && i % 120 == 119 && Object.FindObjectOfType<UIModificatorController>() != null)
					{
						tools.Type("Use");
					}
					EngineLoop.Step(kDeltaTime);
					frame?.Invoke();
				}
			}
			finally
			{
				Console.SetError(stderr);
			}
			return faults.ToString();
		}
	}
}
