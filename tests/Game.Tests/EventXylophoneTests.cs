using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DALRITRO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	/// <summary>The glowing forest's xylophone challenge (GFRE): the rhythm game of coloured hints and keys.</summary>
	[Collection("Engine")]
	public class EventXylophoneTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		private enum Play { Hit, WrongKey, Miss }

		// The GFE scene loaded from the start. The arrival dialogue's end schedules the first tutorial melody on
		// the music's clock; its hints rise into the frame, and the player strikes the key of each hint's colour. All
		// struck: the loop is won and the next tutorial melody comes. A wrong key, or a hint leaving the frame unstruck,
		// fails the loop and the same melody is repeated. The game's result (its dialogue's GameSuccess event) wins the
		// challenge, stores it complete, and from then on every key counts.
		[Fact]
		public void StrikingEachHintsColourWinsTheLoopAndAWrongOrMissedNoteFailsIt()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				EventScenes.Boot();
				GFRE_Manager manager = LoadScene();
				EventScenes.Frames(2);
				List<GFRE.NoteColor> order = (List<GFRE.NoteColor>)EventScenes.Get(EventScenes.Get(manager, "_hintManager"), "_shuffledColorOrder");
				Assert.Equal(REV_ChallengeState.Play, manager.challengeState);

				// Melody 0 is notes 1 and 2; melody 1 is notes 3 and 4.
				manager.Event_ArrivalDialogueEnd();
				Assert.Equal(new[] { order[0], order[1] }, PlayLoop(manager, Play.Hit));
				manager.Event_NextTutorial();
				Assert.Equal(new[] { order[2] }, PlayLoop(manager, Play.WrongKey));
				manager.Event_RepeatTutorial();
				Assert.Equal(new[] { order[2] }, PlayLoop(manager, Play.Miss));
				manager.Event_RepeatTutorial();
				Assert.Equal(new[] { order[2], order[3] }, PlayLoop(manager, Play.Hit));

				manager.Event_GameSucceeded();
				Assert.Equal(REV_ChallengeState.Won, manager.challengeState);
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.gf.challenge.isComplete);
				Assert.True(((GFRE_Xylo)EventScenes.Get(manager, "_xylo")).CheckNote(order[0]));
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}

		// Runs one scheduled loop to its result: each hint that rises into the frame (the engine's trigger contact) is
		// struck with its own key, another key, or left to pass out of the frame. Returns the hints' colours seen.
		private static List<GFRE.NoteColor> PlayLoop(GFRE_Manager manager, Play play)
		{
			object hints = EventScenes.Get(manager, "_hintManager");
			GFRE_FailController fail = (GFRE_FailController)EventScenes.Get(hints, "_failController");
			GFRE_FrameTriggerController frame = (GFRE_FrameTriggerController)EventScenes.Get(hints, "_frameTrigger");
			GameObject prefab = (GameObject)EventScenes.Get(hints, "_hintPrefab");
			GFRE_XyloKey[] keys = (GFRE_XyloKey[])EventScenes.Get(EventScenes.Get(manager, "_xylo"), "_keys");
			MethodInfo enter = typeof(GFRE_FrameTriggerController).GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic);
			MethodInfo exit = typeof(GFRE_FrameTriggerController).GetMethod("OnTriggerExit2D", BindingFlags.Instance | BindingFlags.NonPublic);
			List<GFRE.NoteColor> seen = new List<GFRE.NoteColor>();
			// A hint shown anew gets a new rising tween; hints of the loop before, still fading or rising, are not this loop's.
			HashSet<object> shown = new HashSet<object>();
			foreach (GFRE_Hint hint in ((Component)hints).GetComponentsInChildren<GFRE_Hint>())
			{
				shown.Add(hint.moveTween);
			}
			for (int frameCount = 0; frameCount < 1800 && EventScenes.Get(fail, "_onSuccess") != null; frameCount++)
			{
				EngineLoop.Step(kDeltaTime);
				foreach (GFRE_Hint hint in ((Component)hints).GetComponentsInChildren<GFRE_Hint>())
				{
					if (hint.gameObject == prefab || !shown.Add(hint.moveTween))
					{
						continue;
					}
					seen.Add(hint.noteColor);
					enter.Invoke(frame, new object[] { hint.GetComponent<Collider2D>() });
					switch (play)
					{
						case Play.Hit:
							Array.Find(keys, k => (GFRE.NoteColor)EventScenes.Get(k, "_keyColor") == hint.noteColor).OnPress();
							break;
						case Play.WrongKey:
							Array.Find(keys, k => (GFRE.NoteColor)EventScenes.Get(k, "_keyColor") != hint.noteColor).OnPress();
							break;
						case Play.Miss:
							exit.Invoke(frame, new object[] { hint.GetComponent<Collider2D>() });
							break;
					}
				}
			}
			Assert.Null(EventScenes.Get(fail, "_onSuccess"));
			return seen;
		}

		// The GFE scene loaded from the start (GFRE_Manager, its audio and fail controllers, from the start's table), with
		// the test's melodies in the music's loops.
		private static GFRE_Manager LoadScene()
		{
			SceneLoadManager.I.LoadScene(SceneName.GFE);
			Assert.True(EngineLoop.RunUntil(() => GFRE_Manager.I != null, kDeltaTime, 10));
			GFRE_AudioController audio = GFRE_Manager.I.GetComponent<GFRE_AudioController>();
			Melody(EventScenes.Get(audio, "_tutorialLoop"), "1,0,2,0,0,0,0,0", "3,0,4,0,0,0,0,0");
			Melody(EventScenes.Get(audio, "_gameLoop"), "1,2,0,0,0,0,0,0", "3,4,0,0,0,0,0,0", "2,1,0,0,0,0,0,0");
			return GFRE_Manager.I;
		}

		// The loop's melody assets (each enabled once its melody is read, as the engine loads an asset).
		private static void Melody(object doubleSource, params string[] melodies)
		{
			Fields.Set(doubleSource, "_melodyAssets", Array.ConvertAll(melodies, melody =>
			{
				GFRE_MelodyObject asset = ScriptableObject.CreateInstance<GFRE_MelodyObject>();
				asset.melody = melody;
				typeof(GFRE_MelodyObject).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(asset, null);
				return asset;
			}));
		}
	}
}
