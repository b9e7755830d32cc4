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
		// The race's gate goes on to GFE (GFR's switcher, Destination.Next). Chu walks to the xylophone and the arrival
		// dialogue starts the tutorial; each hint rising into the frame is struck with its colour's typed direction. The
		// first tutorial loop is struck with a wrong key: the fail dialogue repeats it. Two tutorial and three game
		// loops won, the challenge is won and stored; the clue typed away (LeftClue) asks to leave, "Left" and "Use" say
		// yes: the jar art is presented and unlocked, the photo unlocked, and GFL loads, the slot saved with the win.
		[Fact]
		public void TheXylophoneIsPlayedFromTheRaceToItsEndWithTypedKeysAndAWrongKeyRepeatsTheLoop()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				GFRE_Manager manager = EventScenes.ByRoute<GFRE_Manager>(typed, SceneName.GFR, SceneName.GFE);
				Assert.False(ItemManager.I.IsArtUnlocked(ArtName.Jar));
				object hints = EventScenes.Get(manager, "_hintManager");
				GFRE_FrameTriggerController frame = (GFRE_FrameTriggerController)EventScenes.Get(hints, "_frameTrigger");
				GameObject prefab = (GameObject)EventScenes.Get(hints, "_hintPrefab");
				// The engine's trigger contact of a hint rising into the frame (the stand-in reports none).
				MethodInfo enter = typeof(GFRE_FrameTriggerController).GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic);
				HashSet<object> shown = new HashSet<object>();
				int struck = 0;
				// Hints of the first tutorial melody (one note) struck before it is won: the wrong key's and the repeat's. A hint
				// meets the frame once its loop's window is open (the fail controller armed).
				GFRE_FailController fail = manager.GetComponent<GFRE_FailController>();
				List<GFRE_Hint> rising = new List<GFRE_Hint>();
				int firstLoopHints = 0;
				for (int i = 0; i < 60 * 180 && !manager.isChallengeWon; i++)
				{
					EngineLoop.Step(EventScenes.kDeltaTime);
					foreach (GFRE_Hint hint in ((Component)hints).GetComponentsInChildren<GFRE_Hint>())
					{
						if (hint.gameObject != prefab && hint.moveTween != null && shown.Add(hint.moveTween))
						{
							rising.Add(hint);
						}
					}
					if (rising.Count == 0 || !(bool)EventScenes.Get(fail, "_isActive"))
					{
						continue;
					}
					GFRE_Hint next = rising[0];
					rising.RemoveAt(0);
					if ((int)EventScenes.Get(manager, "_tutorialLoopsWon") == 0)
					{
						firstLoopHints++;
					}
					enter.Invoke(frame, new object[] { next.GetComponent<Collider2D>() });
					GFRE.NoteColor color = struck++ == 0 ? (GFRE.NoteColor)(((int)next.noteColor + 1) % 4) : next.noteColor;
					typed.Type(kDirections[(int)color]);
				}
				Assert.True(manager.isChallengeWon);
				Assert.Equal(2, firstLoopHints);
				Assert.Equal(3, (int)EventScenes.Get(manager, "_gameLoopsWon"));
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.gf.challenge.isComplete);

				EventScenes.Frames(120);
				EventScenes.Press(typed, "LeftClue", "Left", "Use");
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "GFL", EventScenes.kDeltaTime, 60 * 60));
				EventScenes.AssertEnded(ArtName.Jar, TravelBook.ContentName.GF_Photo_Event);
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
