using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DALRITRO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The glowing forest's xylophone challenge (GFE), played from the start.</summary>
	[Collection("Engine")]
	public class EventXylophoneTests : SaveFolderTest
	{
		// GFR's gate leads on to GFE (ByGate). Chu walks to the xylophone and the arrival dialogue starts the tutorial; each
		// hint rising into the frame (their contact) is struck with its colour's typed direction. The first tutorial loop is
		// struck with a wrong key: the fail dialogue repeats it; both tutorial loops and the three game loops are won, no jar
		// cracked. The deerman's clue, its popup's Yes: the jar art presented, GFL loads, the slot keeps the challenge
		// complete, the art and the photo.
		[Fact]
		public void TheXylophoneIsReachedFromTheRaceWonWithTypedKeysAfterAWrongKeyRepeatsALoopAndLeftForTheLanding()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				GFRE_Manager manager = EventScenes.ByGate<GFRE_Manager>(typed, BiomeName.GreenForest, SceneName.GFR, SceneName.GFE,
					QuestName.GF_Frogs, QuestName.GF_BearHouses, QuestName.GF_Fawns);
				// The hints in the frame, by colour: the player strikes each one that rose into it (a pooled hint rises again:
				// each rise is its own move).
				Dictionary<GFRE.NoteColor, Queue<GFRE_Hint>> framed = (Dictionary<GFRE.NoteColor, Queue<GFRE_Hint>>)EventScenes.Get(EventScenes.Get(manager, "_hintManager"), "_frameHints");
				HashSet<object> struck = new HashSet<object>();
				// Hints of the first tutorial melody (one note) struck before it is won: the wrong key's and the repeat's.
				int firstLoopHints = 0;
				for (int i = 0; i < 60 * 45 && manager.challengeState == REV_ChallengeState.Play; i++)
				{
					EngineLoop.Step(EventScenes.kDeltaTime);
					foreach (Queue<GFRE_Hint> queue in framed.Values)
					{
						if (queue.Count == 0 || !struck.Add(queue.Peek().moveTween))
						{
							continue;
						}
						if ((int)EventScenes.Get(manager, "_tutorialLoopsWon") == 0)
						{
							firstLoopHints++;
						}
						GFRE.NoteColor color = struck.Count == 1 ? (GFRE.NoteColor)(((int)queue.Peek().noteColor + 1) % 4) : queue.Peek().noteColor;
						typed.Type(kDirections[(int)color]);
					}
				}
				Assert.Equal(REV_ChallengeState.Won, manager.challengeState);
				Assert.Equal(2, firstLoopHints);
				Assert.Equal(0, (int)EventScenes.Get(manager, "_gameLoopsFailed"));
				EventScenes.Press(typed, "LeftClue", "Left", "Use");
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "GFL", EventScenes.kDeltaTime, 60 * 20));
				EventScenes.AssertSaved(() => SaveManager.I.activeSlot.persistentBiomeData.gf.challenge.isComplete && ItemManager.I.IsArtUnlocked(ArtName.Jar)
					&& TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.GF_Photo_Event) == TravelBook.ContentState.Unlocked);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// The typed line of each colour's key (GFRE_XyloInputController: right, up, left, down in GFRE.colorOrder).
		private static readonly string[] kDirections = { "Right", "Up", "Left", "Down" };
	}
}
