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
			Action<Scene> build = null;
			try
			{
				ArtItemPreset bell = ScriptableObject.CreateInstance<ArtItemPreset>();
				EventScenes.Set(bell, "_artName", ArtName.Bell);
				EventScenes.Set(bell, "_state", ArtState.Locked);
				ArtItemPresetContainer arts = ScriptableObject.CreateInstance<ArtItemPresetContainer>();
				EventScenes.Set(EventScenes.Get(arts, "_arts"), "_list", new[] { bell });
				Resources.Register("ScriptableObjects/ArtItemPresetContainer", arts);
				EventScenes.Boot();
				ItemManager.I.UnlockArt(ArtName.Bell);
				build = EngineLoop.SceneContent;
				EngineLoop.SceneContent = scene =>
				{
					if (scene.name == "SWE")
					{
						BuildShow();
					}
					else
					{
						build(scene);
					}
				};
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
				HashSet<string> earned = (HashSet<string>)EventScenes.Get(AchievementProviderManager.I, "_triggeredKeys");
				Assert.DoesNotContain("SW_PerfectShow", earned);

				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "ALDAREX", kDeltaTime, 60 * 60));
				Assert.Contains("SW_PerfectShow", earned);
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.sw.challenge.isComplete);
				Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.SW_Photo_Event));
			}
			finally
			{
				EngineLoop.SceneContent = build;
				Resources.ClearRegistry();
				Console.SetIn(stdin);
			}
		}

		// The scene as the start builds it (Scenes.Build: the manager inactive, its fields from the start's table), with what
		// the scene file and its assets hold beyond the table before it wakes: the musicians' lines, the achievement's key,
		// an end eclipse from 0 to 1 over 1 s, the song's clips, a firefly point, the bell among the artefacts, the inventory.
		private static SWE_Manager BuildShow()
		{
			GameObject root = new GameObject("SWE_Manager");
			root.SetActive(false);
			SWE_Manager manager = root.AddComponent<SWE_Manager>();
			Start.Supplies.SupplyScene(manager);
			object song = EventScenes.Get(manager, "_bossanovaSong");
			Clip((Component)EventScenes.Get(song, "_introSourceWrapper"), 2f);
			Clip((Component)EventScenes.Get(song, "_loopSourceWrapper"), 4f);
			Clip((Component)EventScenes.Get(song, "_outroSourceWrapper"), 30f);
			Clip(((Component[])EventScenes.Get(song, "_bellsSourceWrappers"))[0], 1f);
			SWE_FireFlyManager fireFlies = (SWE_FireFlyManager)EventScenes.Get(manager, "_fireFliesManager");
			Transform points = ((Component)EventScenes.Get(fireFlies, "_scenePositionsHelper")).transform;
			new GameObject("Point").transform.SetParent(points, false);
			List<BaseDialogue> confirms = (List<BaseDialogue>)EventScenes.Get(manager, "_confirmDialogues");
			List<BaseDialogue> requests = (List<BaseDialogue>)EventScenes.Get(manager, "_requestDialogues");
			foreach (SWE_Musician musician in Enum.GetValues(typeof(SWE_Musician)))
			{
				confirms.Add(ScriptableObject.CreateInstance<Dialogue>());
				requests.Add(ScriptableObject.CreateInstance<Dialogue>());
			}
			EventScenes.Set(EventScenes.Get(manager, "_perfectShowAch"), "_key", "SW_PerfectShow");
			EclipsePreset end = (EclipsePreset)EventScenes.Get(manager, "_endEclipsePreset");
			EventScenes.Set(end, "_fragmentsMask", EclipsePreset.Fragment.From | EclipsePreset.Fragment.To | EclipsePreset.Fragment.Duration);
			typeof(EclipsePreset).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(end, null);
			EventScenes.Set(manager.artefacts, "_artefacts", new SWE_Artefact[] { (SWE_Artefact)EventScenes.Get(manager, "_bell") });
			GameObject inventory = new GameObject("Inventory");
			inventory.transform.SetParent(root.transform, false);
			SWE_Inventory inventoryWindow = inventory.AddComponent<SWE_Inventory>();
			EventScenes.Set(inventoryWindow, "_itemPrefabs", new InventoryArtSlotItem[0]);
			EventScenes.Set(inventoryWindow, "_slots", new SWE_InventoryArtSlot[0]);
			EventScenes.Set(inventoryWindow, "_closeBacklights", new BaseBacklight[0]);
			EventScenes.Set(inventoryWindow, "_animator", inventory.AddComponent<Animator>());
			EventScenes.Set(inventoryWindow, "_artParent", inventory.transform);
			root.SetActive(true);
			return manager;
		}

		private static void Clip(Component wrapper, float seconds)
		{
			AudioClip clip = (AudioClip)Activator.CreateInstance(typeof(AudioClip), true);
			typeof(AudioClip).GetProperty("frequency").SetValue(clip, 1000);
			typeof(AudioClip).GetProperty("samples").SetValue(clip, (int)(seconds * 1000));
			((AudioSource)EventScenes.Get(wrapper, "_audioSource")).clip = clip;
		}
	}
}
