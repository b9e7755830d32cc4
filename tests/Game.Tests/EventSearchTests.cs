using System;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;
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

		// The mummy's offers (its dialogue's MummyProposeGame event opens the choice popup): declined, the popup closes and
		// nothing starts; offered again and accepted, the popup closes and Chu walks to the chair; sitting down (the chair
		// animation's event) asks for the TV, which switches from its show to the game.
		[Fact]
		public void TheMummysGameOfferPlaysOnTheTvOnlyWhenAccepted()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				EventScenes.Boot();
				SaveManager.I.activeSlot.persistentBiomeData.dd.challenge.state = DDE_SceneState.Search;
				LoadDde();
				DDE_Manager manager = DDE_Manager.I;
				DDE_ChoicePopup popup = (DDE_ChoicePopup)EventScenes.Get(manager, "_choicePopup");
				CanvasGroup window = (CanvasGroup)EventScenes.Get(popup, "_canvasGroup");
				DDE_TV tv = (DDE_TV)EventScenes.Get(manager, "_tv");
				Animator tvAnimator = (Animator)EventScenes.Get(tv, "_animator");
				Transform chuBody = manager.chu.transform;
				Transform chair = (Transform)EventScenes.Get(manager.chu, "_chuChairPoint");
				chair.localPosition = chuBody.localPosition + new Vector3(0.5f, 0f, 0f);
				((FloatVariable)EventScenes.Get(manager.chu, "_scriptWalkSpeed")).value = 1f;

				popup.OnProposeGame();
				Assert.Equal(1f, window.alpha);
				Assert.True(((GameObject)EventScenes.Get(popup, "_buttonsRoot")).activeSelf);
				((Button)EventScenes.Get(popup, "_rightButton")).onClick.Invoke();
				EventScenes.Frames(60);
				Assert.Equal(0f, window.alpha);
				Assert.False(tvAnimator.GetBool(Animator.StringToHash("IsGameShowing")));
				Assert.NotEqual(chair.localPosition.x, chuBody.localPosition.x);

				popup.OnProposeGame();
				((Button)EventScenes.Get(popup, "_leftButton")).onClick.Invoke();
				Assert.Equal(0f, window.alpha);
				Assert.False(tvAnimator.GetBool(Animator.StringToHash("IsGameShowing")));
				Assert.True(EngineLoop.RunUntil(() => chuBody.localPosition.x == chair.localPosition.x, 1f / 60f, 600));
				DDE_ChuAnimationEventHandler handler = (DDE_ChuAnimationEventHandler)EventScenes.Get(manager.chu, "_animEventHandler");
				typeof(DDE_ChuAnimationEventHandler).GetMethod("AnimEvent_SitDownOnChair", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, null);
				Assert.True(tvAnimator.GetBool(Animator.StringToHash("IsGameShowing")));
				Assert.False(tvAnimator.GetBool(Animator.StringToHash("IsTvShowing")));
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}

		private static void LoadDde()
		{
			SceneLoadManager.I.LoadScene(SceneName.DDE);
			Assert.True(EngineLoop.RunUntil(() => DDE_Manager.I != null, 1f / 60f, 10));
			EventScenes.Frames(5);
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
