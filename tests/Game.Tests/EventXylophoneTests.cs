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

		// The GFE scene (the start has no scene of that name for its manager, GFRE_Manager, so the test builds it as the
		// start builds a scene, from the start's table). The arrival dialogue's end schedules the first tutorial melody on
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
				GFRE_Manager manager = BuildScene();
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

		// The GFE scene as its scene file holds it: the manager's GameObject with the audio and fail controllers, the fields
		// from the start's table, the references between them, and the music's clips and melodies.
		private static GFRE_Manager BuildScene()
		{
			GameObject root = new GameObject("GFRE_Manager");
			root.SetActive(false);
			GFRE_AudioController audio = root.AddComponent<GFRE_AudioController>();
			GFRE_FailController fail = root.AddComponent<GFRE_FailController>();
			GFRE_Manager manager = root.AddComponent<GFRE_Manager>();
			Start.Supplies.SupplyScene(audio);
			Start.Supplies.SupplyScene(fail);
			Start.Supplies.SupplyScene(manager);
			object xylo = EventScenes.Get(manager, "_xylo");
			object hints = EventScenes.Get(manager, "_hintManager");
			EventScenes.Set(audio, "_xylo", xylo);
			EventScenes.Set(audio, "_hintsManager", hints);
			EventScenes.Set(audio, "_failController", fail);
			EventScenes.Set(audio, "_fireflyGenerator", EventScenes.Get(manager, "_fireFlyGenerator"));
			EventScenes.Set(audio, "_chuManager", EventScenes.Get(manager, "_chuManager"));
			EventScenes.Set(fail, "hintController", hints);
			EventScenes.Set(hints, "_failController", fail);
			EventScenes.Set(xylo, "_audioController", audio);
			foreach (string source in new[] { "_intro", "_introTutorialSplit", "_tutorialGameSplit", "_gameSplit", "_outro", "_outroImproSplit" })
			{
				Clip((Component)EventScenes.Get(audio, source), 4f);
			}
			foreach (string loop in new[] { "_introLoop", "_tutorialLoop", "_gameLoop" })
			{
				object doubleSource = EventScenes.Get(audio, loop);
				Clip((Component)EventScenes.Get(doubleSource, "_primary"), 2f);
				Clip((Component)EventScenes.Get(doubleSource, "_secondary"), 2f);
			}
			Melody(EventScenes.Get(audio, "_tutorialLoop"), "1,0,2,0,0,0,0,0", "3,0,4,0,0,0,0,0");
			Melody(EventScenes.Get(audio, "_gameLoop"), "1,2,0,0,0,0,0,0", "3,4,0,0,0,0,0,0", "2,1,0,0,0,0,0,0");
			// The buttons show their images (the keys', the deerman's clue bubble); the hint prefab's sprites, particles and containers.
			UnityEngine.UI.Button clueButton = (UnityEngine.UI.Button)EventScenes.Get(EventScenes.Get(EventScenes.Get(manager, "_deermanController"), "_clue"), "_bubbleButton");
			clueButton.image = clueButton.GetComponent<UnityEngine.UI.Image>();
			foreach (GFRE_XyloKey key in (GFRE_XyloKey[])EventScenes.Get(xylo, "_keys"))
			{
				SC.UI.PressButton button = (SC.UI.PressButton)EventScenes.Get(key, "_button");
				button.image = button.GetComponent<UnityEngine.UI.Image>();
			}
			GameObject hintPrefab = (GameObject)EventScenes.Get(hints, "_hintPrefab");
			GFRE_Hint hint = hintPrefab.GetComponent<GFRE_Hint>();
			EventScenes.Set(hint, "_spriteContainer", EventScenes.Get(((GFRE_XyloKey[])EventScenes.Get(xylo, "_keys"))[0], "_spritesContainer"));
			EventScenes.Set(hint, "_particleColorsContainer", ScriptableObject.CreateInstance<GFRE_MusicParticleColorContainer>());
			EventScenes.Set(hint, "_iconSpriteRenderer", hintPrefab.AddComponent<SpriteRenderer>());
			EventScenes.Set(hint, "_backSpriteRenderer", new GameObject("Back").AddComponent<SpriteRenderer>());
			EventScenes.Set(hint, "_particleSystem", hintPrefab.AddComponent<ParticleSystem>());
			hintPrefab.AddComponent<BoxCollider2D>();
			root.SetActive(true);
			return manager;
		}

		private static void Clip(Component musicSource, float seconds)
		{
			AudioClip clip = (AudioClip)Activator.CreateInstance(typeof(AudioClip), true);
			typeof(AudioClip).GetProperty("frequency").SetValue(clip, 1000);
			typeof(AudioClip).GetProperty("samples").SetValue(clip, (int)(seconds * 1000));
			musicSource.GetComponent<AudioSource>().clip = clip;
		}

		private static void Melody(object doubleSource, params string[] melodies)
		{
			GFRE_MelodyObject[] assets = (GFRE_MelodyObject[])EventScenes.Get(doubleSource, "_melodyAssets");
			for (int i = 0; i < melodies.Length; i++)
			{
				assets[i].melody = melodies[i];
				typeof(GFRE_MelodyObject).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(assets[i], null);
			}
		}
	}
}
