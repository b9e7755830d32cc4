using System;
using System.Collections.Generic;
using System.IO;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The music show challenge (SWE, SWE_Manager), played from the swamp's race.</summary>
	[Collection("Engine")]
	public class EventShowTests : SaveFolderTest
	{
		[Fact]
		public void TheShowIsReachedFromTheRaceAndPlayedToItsEndWithTypedSteps()
		{
			TextReader stdin = Console.In;
			TextWriter err = Console.Error;
			TypedLines typed = new TypedLines();
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				SWE_Manager manager = EventScenes.ByRoute<SWE_Manager>(typed, SceneName.SWR, SceneName.SWE);
				SWE_Chu chu = (SWE_Chu)EventScenes.Get(manager, "_chuManager");
				WalkManager walk = (WalkManager)EventScenes.Get(chu, "_walkManager");
				BaseWalkController controller = walk.GetComponent<BaseWalkController>();
				bool unlocked = EngineLoop.RunUntil(() => !controller.isLocked, EventScenes.kDeltaTime, 60 * 30);
				log.WriteLine("unlocked " + unlocked + " x " + chu.chuTransform.position);
				for (int i = 0; i < 60 && !controller.isLocked; i++)
				{
					EventScenes.Press(typed, "Right");
				}
				log.WriteLine("walked x " + chu.chuTransform.position + " locked " + controller.isLocked);
				bool done = EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "ALDAREX", EventScenes.kDeltaTime, 60 * 90);
				File.WriteAllText("/tmp/eventb-swe.log", log.ToString());
				Assert.True(done);
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.sw.challenge.isComplete);
				Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.SW_Photo_Event));
			}
			finally
			{
				File.WriteAllText("/tmp/eventb-swe.log", log.ToString());
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
				Console.SetError(err);
			}
		}
	}
}
