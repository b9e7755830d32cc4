using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The music show challenge (SWE, SWE_Manager), its scene built as the start builds it.</summary>
	[Collection("Engine")]
	public class EventShowTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The player owns the bell, the show's only artefact. The wolf's welcome speech ending prepares the song (intro,
		// then loops while music arts are left); the bell appearing (its animation's event) makes the next scheduled bell
		// ring confirm it; every artefact installed, the song's outro follows the loop, and its
		// last beat ends a perfect show: the achievement is earned, the end eclipse loads ALDAREX, the challenge is stored
		// complete and the event's travel-book photo unlocked.
		[Fact]
		public void APerfectShowEarnsItsAchievementAndEndsOnThePhoto()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				EventScenes.Boot();
				ItemManager.I.UnlockArt(ArtName.Bell);
				SceneLoadManager.I.LoadScene(SceneName.SWE);
				Assert.True(EngineLoop.RunUntil(() => SWE_Manager.I != null, kDeltaTime, 10));
				EventScenes.Frames(5);
				SWE_Manager manager = SWE_Manager.I;
				Assert.True(manager.artefacts.playerHasMusicArts);

				typeof(SWE_Manager).GetMethod("OnWolfWelcomeSpeechFinish", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
				SWE_Artefact bellArtefact = manager.artefacts.GetArtefact(ArtName.Bell);
				typeof(SWE_Artefact).GetMethod("AnimEvent_ArtefactAppeared", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bellArtefact, null);
				Assert.True(EngineLoop.RunUntil(() => manager.artefacts.installedArtsCount == 1, kDeltaTime, 60 * 10));
				Assert.False(manager.artefacts.playerHasMusicArts);
				List<string> earned = SaveManager.I.achievements.simpleAchievements.keys;
				Assert.DoesNotContain("SW_PerfectShow", earned);

				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "ALDAREX", kDeltaTime, 60 * 60));
				Assert.Contains("SW_PerfectShow", earned);
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.sw.challenge.isComplete);
				Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.SW_Photo_Event));
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}
	}
}
