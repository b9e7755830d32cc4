// The desert tomb challenge (DDE) beyond the search itself: the virtual cursor the keys and the mouse drive, and the
// mummy's choice popup with the TV session it leads to.
using System;
using System.Reflection;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class EventCursorTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// DDE restored in its search (the slot's saved state), the keyboard in use: the scene's virtual cursor stays hidden
		// until a direction key is held; then it shows at the mouse pointer, the hardware cursor hides, and it moves at its
		// speed (200 px/s). The mouse moved again (the pointer axes), the virtual cursor hides and the hardware one shows.
		[Fact]
		public void TheKeysTakeTheVirtualCursorFromTheMousePointerAndTheMouseTakesItBack()
		{
			this.LoadSearch();
			DDE_VirtualCursor cursor = Object.FindObjectOfType<DDE_VirtualCursor>();
			RectTransform rect = (RectTransform)Fields.Get(cursor, "_cursorRectTransform");
			// Chu standing at the search point tells the scene the search is on (the restored state told it before the
			// cursor's Start).
			DDE_Manager.I.RaiseSearchStateEvent(true);
			Rewired.ReInput.controllers.Mouse.SetScreenPosition(new Vector2(100f, 300f));
			Rewired.Player keyboard = Rewired.ReInput.players.GetPlayer(InputInternal.ConstsInternal.kPlayerId[0]);
			EventScenes.Frames(5);
			Assert.False(cursor.isEnabled);
			Assert.False(rect.gameObject.activeSelf);

			keyboard.SetButton(InputAction.Right, true);
			EventScenes.Frames(30);
			keyboard.SetButton(InputAction.Right, false);
			Assert.True(cursor.isEnabled);
			Assert.True(rect.gameObject.activeSelf);
			Assert.False(Cursor.visible);
			Assert.InRange(rect.position.x, 100f + 29 * 200f * kDeltaTime, 100f + 31 * 200f * kDeltaTime);
			Assert.Equal(300f, rect.position.y, 3);

			keyboard.SetAxis(41, 4f);
			EventScenes.Frames(1);
			keyboard.SetAxis(41, 0f);
			Assert.False(cursor.isEnabled);
			Assert.True(Cursor.visible);
		}

		// The mummy's cut-game offer (the popup's MummyProposeGameCut): declined, Chu goes searching (the search state is
		// raised); accepted, the TV shows the game once Chu sits down, and six seconds of play later the session ends
		// with the short duration (the eclipse then swaps Chu back).
		[Fact]
		public void TheCutGameOfferDeclinedSendsChuSearchingAndAcceptedEndsShortAfterSixSecondsOfPlay()
		{
			this.LoadSearch();
			DDE_Manager manager = DDE_Manager.I;
			DDE_ChoicePopup popup = (DDE_ChoicePopup)Fields.Get(manager, "_choicePopup");
			Animator tv = (Animator)Fields.Get(Fields.Get(manager, "_tv"), "_animator");
			int searches = 0;
			Action<bool> onSearch = isSearch => searches += isSearch ? 1 : 0;
			DDE_TV.Duration? finished = null;
			Action<DDE_TV.Duration> onFinished = duration => finished = duration;
			manager.searchStateChanged += onSearch;
			DDE_TV.interactionFinished += onFinished;
			try
			{
				popup.OnProposeGameCut();
				((Button)Fields.Get(popup, "_rightButton")).onClick.Invoke();
				Assert.Equal(1, searches);

				popup.OnProposeGameCut();
				((Button)Fields.Get(popup, "_leftButton")).onClick.Invoke();
				Assert.Equal(1, searches);
				// The chair animation's event, once Chu has sat down.
				DDE_ChuAnimationEventHandler handler = (DDE_ChuAnimationEventHandler)Fields.Get(manager.chu, "_animEventHandler");
				typeof(DDE_ChuAnimationEventHandler).GetMethod("AnimEvent_SitDownOnChair", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, null);
				Assert.True(tv.GetBool(Animator.StringToHash("IsGameShowing")));
				EventScenes.Frames(5 * 60);
				Assert.Null(finished);
				EventScenes.Frames(70);
				Assert.Equal(DDE_TV.Duration.Short, finished);
			}
			finally
			{
				manager.searchStateChanged -= onSearch;
				DDE_TV.interactionFinished -= onFinished;
			}
		}

		// With a gamepad the virtual cursor shows as soon as the search begins.
		[Fact]
		public void WithAGamepadTheVirtualCursorShowsAsSoonAsTheSearchBegins()
		{
			this.LoadSearch();
			DDE_VirtualCursor cursor = Object.FindObjectOfType<DDE_VirtualCursor>();
			// The input system gives player one an Xbox pad.
			Rewired.Joystick pad = Rewired.ReInput.controllers.AddJoystick("Xbox pad", new Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115"), 2);
			InputManager.I.primaryPlayerInternal.SetInputType(InputType.GamepadXbox, pad);
			Assert.False(cursor.isEnabled);
			DDE_Manager.I.RaiseSearchStateEvent(true);
			Assert.True(cursor.isEnabled);
			Assert.True(((RectTransform)Fields.Get(cursor, "_cursorRectTransform")).gameObject.activeSelf);
		}

		// DDE loaded from the booted start, the slot saved in the search state.
		private void LoadSearch()
		{
			EventScenes.Boot();
			SaveManager.I.activeSlot.persistentBiomeData.dd.challenge.state = DDE_SceneState.Search;
			SceneLoadManager.I.LoadScene(SceneName.DDE);
			Assert.True(EngineLoop.RunUntil(() => DDE_Manager.I != null, kDeltaTime, 10));
			EventScenes.Frames(5);
		}
	}
}
