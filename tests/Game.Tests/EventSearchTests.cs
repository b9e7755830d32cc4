using System;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The point-and-click search of the desert tomb challenge (DDE): keys found in objects open locked ones.</summary>
	[Collection("Engine")]
	public class EventSearchTests : SaveFolderTest
	{
		// DDE loaded from the booted start, the slot saved in the search state: the challenge plays and the scene's objects
		// take clicks. The locked wardrobe, clicked with no key, stays locked; the chest, clicked, plays its find animation,
		// whose event hands Chu the clothes key; the wardrobe, clicked again, uses the key: the challenge is won and the
		// leave button hidden.
		[Fact]
		public void TheClothesKeyFoundInOneObjectOpensTheLockedOneAndWinsTheChallenge()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			int lockedClicks = 0;
			Action onLocked = () => lockedClicks++;
			DDE_LockedObject.lockedObjectClicked += onLocked;
			DDE_KeyContainedObject chest = null;
			DDE_LockedObject wardrobe = null;
			// The scene file's objects, made as the scene loads (before its manager starts).
			UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (scene, mode) =>
			{
				chest = SceneObject<DDE_KeyContainedObject>("Chest");
				wardrobe = SceneObject<DDE_LockedObject>("Wardrobe");
			};
			try
			{
				MasterMenuInternal.LeaveButtonExposed leave = EventScenes.Boot();
				SaveManager.I.activeSlot.persistentBiomeData.dd.challenge.state = DDE_SceneState.Search;
				SceneManager.sceneLoaded += onLoaded;
				SceneLoadManager.I.LoadScene(SceneName.DDE);
				Assert.True(EngineLoop.RunUntil(() => DDE_Manager.I != null, 1f / 60f, 10));
				SceneManager.sceneLoaded -= onLoaded;
				EventScenes.Frames(5);
				DDE_Manager manager = DDE_Manager.I;
				Assert.Equal(REV_ChallengeState.Play, manager.challengeState);
				Assert.True(leave.state);

				Click(wardrobe);
				Assert.Equal(1, lockedClicks);
				Assert.False(manager.chu.HasAnyKey());

				Click(chest);
				typeof(DDE_KeyContainedObject).GetMethod("AnimEvent_KeyFinded", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chest, null);
				Assert.True(manager.chu.HasKey(DDE_KeyType.Clothes));
				Assert.Equal(REV_ChallengeState.Play, manager.challengeState);

				Click(wardrobe);
				Assert.Equal(1, lockedClicks);
				Assert.Equal(REV_ChallengeState.Won, manager.challengeState);
				Assert.False(leave.state);
				Assert.False(manager.chu.HasAnyKey());
			}
			finally
			{
				SceneManager.sceneLoaded -= onLoaded;
				DDE_LockedObject.lockedObjectClicked -= onLocked;
				Console.SetIn(stdin);
			}
		}

		private static T SceneObject<T>(string name) where T : DDE_SearchableObject
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			T searchable = go.AddComponent<T>();
			EventScenes.Set(searchable, "_animator", go.AddComponent<Animator>());
			EventScenes.Set(searchable, "_audioSource", go.AddComponent<AudioSource>());
			go.SetActive(true);
			return searchable;
		}

		// The event system's click on the object.
		private static void Click(DDE_ClickableObject clickable)
		{
			clickable.OnPointerClick(new PointerEventData(EventSystem.current));
		}
	}
}
