using System;
using DALRITRO.Landings;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using static LandingStoryTests;

	[Collection("Engine")]
	public class LandingDialogueTests : SaveFolderTest
	{

		// NFL's dialogues before the boss: chatter plays; the boss server, unlocked, shows its clue; tapping it plays
		// the boss talk, which stops the chatter and keeps it out while it plays (one dialogue at a time, the
		// master's first). Once over, its completion is in the slot and the clue is not shown again.
		[Fact]
		public void TheBossTalkPlaysAloneAndItsCompletionLandsInTheSlot()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SlotBiomeData.PersistentBiomeData.NF.Landing landing = SaveManager.I.activeSlot.persistentBiomeData.nf.landing;
			landing.sceneState = NFL_SceneState.BeforeBoss;
			Boot();

			GameObject root = new GameObject("Dialogues");
			root.SetActive(false);
			LND_DialogueManager manager = root.AddComponent<LND_DialogueManager>();
			Set(manager, "_clue", root.AddComponent<LND_ClueManager>());
			Set(manager, "_player", root.AddComponent<LND_DialoguePlayer>());
			NFL_BossDialogueServer boss = root.AddComponent<NFL_BossDialogueServer>();
			Set(boss, "_dialogue", Talk(1f));
			ClueSpeechBubble clue = Clue();
			Set(boss, "_clue", clue);
			LND_RandomDialogueServer chatter = root.AddComponent<LND_RandomDialogueServer>();
			Set(chatter, "_nextDialogueDelayRange", new FloatRange(0f, 0f));
			Set(chatter, "_usualDialogues", new System.Collections.Generic.List<BaseDialogue> { Talk(5f) });
			Set(manager, "_servers", new LND_BaseDialogueServer[] { boss, chatter });
			root.SetActive(true);

			manager.Init();
			chatter.Unlock();
			Frames(3);
			Assert.True(manager.IsBusy(chatter));
			boss.Unlock();
			Frames(1);
			Assert.True(clue.isShown);
			Assert.True(manager.IsBusy(chatter));

			((UnityEngine.UI.Button)Get(clue, "_bubbleButton")).onClick.Invoke();
			Assert.False(clue.isShown);
			Assert.True(manager.IsBusy(boss));
			Frames(30);
			Assert.True(manager.IsBusy(boss));
			Assert.False(manager.IsBusy(chatter));
			Assert.False(landing.bossDialogueComplete);

			Frames(40);
			Assert.False(manager.IsBusy(boss));
			Assert.True(landing.bossDialogueComplete);
			Frames(3);
			Assert.False(clue.isShown);
		}

		// A talk with no lines that lasts the given seconds (its start delay).
		private static Dialogue Talk(float seconds)
		{
			Dialogue dialogue = ScriptableObject.CreateInstance<Dialogue>();
			Set(dialogue, "_startDelayRange", new FloatRange(seconds, seconds));
			return dialogue;
		}

		private static ClueSpeechBubble Clue()
		{
			GameObject gameObject = new GameObject("Clue");
			gameObject.SetActive(false);
			ClueSpeechBubble clue = gameObject.AddComponent<ClueSpeechBubble>();
			Set(clue, "_animator", gameObject.AddComponent<Animator>());
			Set(clue, "_canvasGroup", gameObject.AddComponent<CanvasGroup>());
			UnityEngine.UI.Button button = new GameObject("Button").AddComponent<UnityEngine.UI.Button>();
			button.targetGraphic = button.gameObject.AddComponent<UnityEngine.UI.Image>();
			Set(clue, "_bubbleButton", button);
			gameObject.SetActive(true);
			return clue;
		}
	}
}
