using System;
using System.IO;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The point-and-click search of the desert tomb challenge (DDE), played from the start.</summary>
	[Collection("Engine")]
	public class EventSearchTests : SaveFolderTest
	{
		// DDE reached by its route: DDL's tomb opens once two main quests are done, and its talk's end loads DDE. Chu falls in and gets up; the intro has the mummy offer the TV, declined with a typed line: Chu walks to the search
		// point and the challenge plays. The virtual cursor, moved and clicked by typed lines (the pointer at the screen's
		// corner), clicks the chest with no key (locked: the mistake), the box (its clip hands over the clothes key) and the
		// chest again: the key opens it and wins; the rocket's lines, the outro and the art end the challenge: complete,
		// the firework and the photo unlocked, DDL loaded. The TV accepted instead: Chu sits, the show, the fade and the
		// after-TV line offer the game; accepted (the game, the fade, the after-game line) or declined (the stuck line), Chu
		// gets up and walks to the search point. In the search, the mummy clicked (the cursor 10 steps up) offers the short
		// game: declined, the search goes on; clicked again and accepted, Chu plays it and the fade brings him back to it.
		[Theory]
		[InlineData("Decline", null, false)]
		[InlineData("Confirm", "Confirm", false)]
		[InlineData("Confirm", "Decline", false)]
		[InlineData("Decline", null, true)]
		public void TheSearchIsPlayedWithTypedLinesTheLockedChestFirstThenTheKeyFoundOpensIt(string tvAnswer, string gameAnswer, bool mummy)
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = BiomeName.DustyDesert;
					slot.persistentBiomeData.dd.landing.carRestored = true;
				}, typed);
				QuestManager.I.CompleteQuest(QuestName.DD_CactusJuice);
				QuestManager.I.CompleteQuest(QuestName.DD_Rain);
				// The pointer at the screen's corner, as a new process has it (the cursor's tests leave it moved).
				Rewired.ReInput.controllers.Mouse.SetScreenPosition(Vector2.zero);
				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, EventScenes.kDeltaTime, 600));
				MasterMenu.I.SlideDownAndHide();
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, EventScenes.kDeltaTime, 300));
				SceneLoadManager.I.LoadScene(SceneName.DDL);
				Assert.True(EngineLoop.RunUntil(() => DDE_Manager.I != null, EventScenes.kDeltaTime, 60 * 60));
				DDE_Manager manager = DDE_Manager.I;
				BaseChoicePopup popup = (BaseChoicePopup)EventScenes.Get(manager, "_choicePopup");
				Assert.True(EngineLoop.RunUntil(() => popup.buttonState, EventScenes.kDeltaTime, 60 * 20));

				EventScenes.Press(typed, tvAnswer);
				if (gameAnswer != null)
				{
					// The popup shut by the answer (its buttons' state stays), the game offer opens it again.
					CanvasGroup offer = (CanvasGroup)EventScenes.Get(popup, "_canvasGroup");
					Assert.True(EngineLoop.RunUntil(() => offer.interactable, EventScenes.kDeltaTime, 60 * 15));
					EventScenes.Press(typed, gameAnswer);
				}
				Assert.True(EngineLoop.RunUntil(() => manager.challengeState == REV_ChallengeState.Play, EventScenes.kDeltaTime, 60 * 15));
				// The camera catching up with Chu.
				EventScenes.Frames(120);
				if (mummy)
				{
					foreach (string answer in new[] { "Decline", "Confirm" })
					{
						for (int i = 0; i < 10; i++)
						{
							EventScenes.Press(typed, "Up");
						}
						EventScenes.Press(typed, "Use");
						Assert.True(EngineLoop.RunUntil(() => popup.inputZone.isUnlocked, EventScenes.kDeltaTime, 60 * 2));
						EventScenes.Press(typed, answer);
						Assert.False(popup.inputZone.isUnlocked);
					}
					// The walk, the game's six seconds and the fade.
					DDE_VirtualCursor cursor = Object.FindObjectOfType<DDE_VirtualCursor>();
					Assert.True(EngineLoop.RunUntil(() => (bool)EventScenes.Get(cursor, "_isSearching"), EventScenes.kDeltaTime, 60 * 12));
				}
				object secondary = EventScenes.Get(manager, "_secondaryDialoguePlayer");
				EventScenes.Press(typed, "Right", "Use");
				Assert.Equal("Locked", EventScenes.Get(secondary, "_currentPhrase").ToString());
				Assert.False(manager.chu.HasAnyKey());
				for (int i = 0; i < 14; i++)
				{
					EventScenes.Press(typed, "Right");
				}
				EventScenes.Press(typed, "Use");
				Assert.True(EngineLoop.RunUntil(() => manager.chu.HasKey(DDE_KeyType.Clothes), EventScenes.kDeltaTime, 120));
				for (int i = 0; i < 14; i++)
				{
					EventScenes.Press(typed, "Left");
				}
				EventScenes.Press(typed, "Use");
				Assert.Equal(REV_ChallengeState.Won, manager.challengeState);

				// Nothing on this path writes the save file (the next race's switcher or quitting does).
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "DDL", EventScenes.kDeltaTime, 60 * 60));
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.dd.challenge.isComplete);
				Assert.True(ItemManager.I.IsArtUnlocked(ArtName.Firework));
				Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.DD_Photo_Event));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
