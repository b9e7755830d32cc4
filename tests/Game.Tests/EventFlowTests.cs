using System;
using System.IO;
using System.Reflection;
using MasterMenuInternal;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The challenge flow every event scene shares (REV_Manager), driven on the meteorite challenge (RME) from the start.</summary>
	[Collection("Engine")]
	public class EventFlowTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// From the booted Master scene the game loads RME; the start builds RME_Manager, which takes the master menu's
		// leave-challenge button. The challenge starting shows the button; leaving (the pause menu's confirm raises the
		// button's onLeave) hides it, stores the challenge as complete, unlocks the event's travel-book photo and loads
		// the landing RML. Started from the master menu, leaving goes back to Master and the flag is cleared.
		[Fact]
		public void LeavingAChallengeStoresItCompleteUnlocksThePhotoAndLoadsTheNextScene()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				LeaveButtonExposed leave = EventScenes.Boot();
				SaveSlot slot = SaveManager.I.activeSlot;

				RME_Manager manager = LoadChallenge();
				Assert.Equal(REV_ChallengeState.None, manager.challengeState);
				Assert.False(leave.state);

				// The camera settling after the intro starts the challenge.
				manager.RaiseChallengeStartedEvent();
				Assert.Equal(REV_ChallengeState.Play, manager.challengeState);
				Assert.True(leave.state);

				leave.RaiseOnLeave();
				Assert.Equal(REV_ChallengeState.Left, manager.challengeState);
				Assert.False(leave.state);
				Assert.True(slot.persistentBiomeData.rm.challenge.isComplete);
				Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.RM_Photo_Event));
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "RML", kDeltaTime, 10));
				Assert.Equal(SceneName.RML, SceneLoadManager.I.currentSceneName);

				// Opened from the master menu, the challenge goes back there; its scene closing clears the flag.
				slot.isChallengeLoadedViaMasterMenu = true;
				manager = LoadChallenge();
				manager.RaiseChallengeStartedEvent();
				leave.RaiseOnLeave();
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Master", kDeltaTime, 10));
				Assert.False(slot.isChallengeLoadedViaMasterMenu);
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}

		private static RME_Manager LoadChallenge()
		{
			SceneLoadManager.I.LoadScene(SceneName.RME);
			Assert.True(EngineLoop.RunUntil(() => RME_Manager.I != null, kDeltaTime, 10));
			EventScenes.Frames(5);
			return RME_Manager.I;
		}
	}

	/// <summary>What the event tests share: the booted start with a slot, and the master menu's leave-challenge button.</summary>
	internal static class EventScenes
	{
		public const float kDeltaTime = 1f / 60f;

		/// <summary>A game in slot 1 in the race's biome, its main quests done (as their completion saves them), booted through
		/// the start with the typed lines as its input and the race loaded: the car drives into the track's obstacles till their
		/// third hit crashes it, the race's gate places itself, and once Chu's walk is the player's, typed Right lines walk him
		/// into the gate's stop zone, which leads on to the event scene: its manager.</summary>
		public static T ByGate<T>(TypedLines typed, BiomeName biome, SceneName race, SceneName scene, params QuestName[] done) where T : Component
		{
			BossScenes.BootIntoSlot(slot => slot.biomeName = biome, typed);
			foreach (QuestName quest in done)
			{
				QuestManager.I.CompleteQuest(quest);
			}
			// Any key at the title: the primary player takes the keyboard.
			typed.Type("");
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
			MasterMenu.I.SlideDownAndHide();
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 300));
			BossScenes.Load<BaseRaceManager>(race);
			for (int i = 0; i < 60 * 180 && SceneManager.GetActiveScene().name != scene.ToString(); i++)
			{
				BaseRaceManager manager = BaseRaceManager.I;
				if (manager != null && typed.lines.Count == 0 && !((BaseWalkController)Get(manager.vehicle.chuDriver.walk, "_autoWalkController")).isLocked)
				{
					typed.Type("Right");
				}
				EngineLoop.Step(kDeltaTime);
			}
			Assert.Equal(scene.ToString(), SceneManager.GetActiveScene().name);
			Frames(2);
			T found = Object.FindObjectOfType<T>();
			Assert.NotNull(found);
			return found;
		}

		/// <summary>Each line typed and pressed, with a few frames after it.</summary>
		public static void Press(TypedLines typed, params string[] lines)
		{
			foreach (string line in lines)
			{
				typed.Type(line);
				Frames(4);
			}
		}

		/// <summary>The end of a challenge: its art unlocked in the slot's items and its travel-book photo unlocked, kept by the slot saved.</summary>
		public static void AssertEnded(ArtName art, ContentName photo)
		{
			EventScenes.AssertSaved(() => ItemManager.I.IsArtUnlocked(art) && TravelBookManager.I.GetContentState(photo) == ContentState.Unlocked);
		}

		/// <summary>What the end holds now and, the session ended (the save manager saves the slot as the game quits), in the
		/// next session reading the save file back.</summary>
		public static void AssertSaved(Func<bool> ended)
		{
			Assert.True(ended());
			EngineLoop.Reset();
			Assert.True(ended());
		}

		/// <summary>A game started in slot 1, booted through the start to its Master scene; the menu's leave-challenge button.</summary>
		public static LeaveButtonExposed Boot()
		{
			BossScenes.BootIntoSlot();
			return (LeaveButtonExposed)MasterMenu.I.leaveChallengeButton;
		}

		/// <summary>Frames stepped one by one: the start's own loop has ended (Main with --frames 0 quits), so EngineLoop.Run runs none.</summary>
		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(kDeltaTime);
			}
		}

		public static FieldInfo Field(Type type, string name)
		{
			return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		}

		public static void Set(object owner, string name, object value)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					field.SetValue(owner, value);
					return;
				}
			}
			throw new MissingFieldException(name);
		}

		public static object Get(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field.GetValue(owner);
				}
			}
			throw new MissingFieldException(name);
		}
	}
}
