// The landings played from the start as a player does: typed lines walk the world's buttons and press them.
using System;
using System.IO;
using DALRITRO.Landings;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class LandingWorldTests : SaveFolderTest, IDisposable
	{
		private const float kDeltaTime = 1f / 60f;

		private readonly TextReader stdin = Console.In;
		private TypedLines typed;

		// A game in slot 1 (first biome, 100 mushrooms) at the given step of NFL, the start booted over it reading the
		// typed lines, and NFL loaded from the Master scene (as after a race: the car is towed in).
		private void BootIntoNFL(NFL_SceneState step)
		{
			this.BootInto(SceneName.NFL, slot => slot.persistentBiomeData.nf.landing.sceneState = step);
		}

		private void BootInto(SceneName scene, Action<SaveSlot> prepare)
		{
			this.typed = new TypedLines();
			BossScenes.BootIntoSlot(prepare, this.typed);
			SceneLoadManager.I.LoadScene(scene);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == scene.ToString(), kDeltaTime, 600));
			Frames(3);
		}

		void IDisposable.Dispose()
		{
			if (this.typed != null)
			{
				this.typed.lines.CompleteAdding();
			}
			Console.SetIn(this.stdin);
			this.Dispose();
		}

		// Each line pressed (a frame to press, one to release, one for what it set going).
		private void Type(params string[] lines)
		{
			foreach (string line in lines)
			{
				this.typed.Type(line);
				Frames(3);
			}
		}

		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(kDeltaTime);
			}
		}

		private static object Landing(string path) => LandingStoryTests.Get(NFL_Manager.I, path);

		private static ZoneName zone => ((InputZone)Get(Object.FindObjectOfType<LND_ZoneManager>(), "_currentZone")).zoneName;

		// Back from a race on NFL, input starts on the shop: down is the repair box, whose press stops the tow (the car
		// stands broken); up and left is the callboard, whose press opens it (its own zone) until Back; left again is the
		// mailbox, opened on its main tab; the backpack's key goes to the inventory bag, whose press opens the backpack until Back;
		// down from the bag is the shop, whose press leaves for the biome's shop.
		[Fact]
		public void TheWorldsButtonsAreWalkedToAndPressed()
		{
			this.BootIntoNFL(NFL_SceneState.Usual);
			Assert.Equal(LND_RepairBoxState.Wait, Landing("_repairBox._state"));

			this.Type("Down", "Use");
			Assert.Equal(LND_RepairBoxState.Repair, Landing("_repairBox._state"));

			this.Type("Up", "Left", "Use");
			Assert.Equal(ZoneName.Callboard, zone);
			Assert.True((bool)Landing("_callboard._isOpened"));
			this.Type("Back");
			Assert.False((bool)Landing("_callboard._isOpened"));
			Assert.Equal(ZoneName.World, zone);

			this.Type("Left", "Use");
			Assert.Equal(ZoneName.MailboxMain, zone);
			this.Type("Back");
			Assert.Equal(ZoneName.World, zone);

			this.Type("Key_I", "Use");
			Assert.True((bool)Get(LND_ItemInventory.I, "_isOpen"));
			this.Type("Back");
			Assert.False((bool)Get(LND_ItemInventory.I, "_isOpen"));
			Assert.Equal(ZoneName.World, zone);

			this.Type("Down", "Use");
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFS.ToString(), kDeltaTime, 600));
		}

		// NFL's first step, the shop's introduction: the wolf guide's talk plays by itself, the world locked meanwhile;
		// its end leaves only the shop to press, and going in moves the story on to the step after the shop's introduction;
		// back from the shop, the beginner achievement is earned.
		[Fact]
		public void TheShopsIntroductionEndsByItsDialogueAndTheShopMovesTheStoryOn()
		{
			this.BootIntoNFL(NFL_SceneState.ShopPresentation);
			LND_DialogueManager dialogues = (LND_DialogueManager)Landing("_dialogueManager");
			Assert.True(dialogues.player.isPlaying);
			Assert.False(NFL_Manager.I.zoneManager[ZoneName.World].isUnlocked);

			Assert.True(EngineLoop.RunUntil(() => NFL_Manager.I.zoneManager[ZoneName.World].isUnlocked, kDeltaTime, 600));
			this.Type("Use");
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFS.ToString(), kDeltaTime, 600));
			Assert.Equal(NFL_SceneState.AfterShopPresentation, SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState.value);

			// Back in NFL from the first visit, the beginner achievement is recorded under its key.
			Frames(60);
			this.Type("Back");
			Assert.True(EngineLoop.RunUntil(() => SaveManager.I.achievements.simpleAchievements.keys.Count > 0, kDeltaTime, 600));
			Assert.Equal(SceneName.NFL, SceneLoadManager.I.currentSceneName);
			Assert.Equal(new[] { "NF_Beginner" }, SaveManager.I.achievements.simpleAchievements.keys.ToArray());
			Assert.Contains("NF_Beginner", File.ReadAllText(this.PathOf("Achievements.json")));
		}

		// On the callboard, the first task is the one shown: its press makes its quest the main quest (the slot's quest
		// turns active); a second press drops it.
		[Fact]
		public void ATaskPickedOnTheCallboardBecomesTheMainQuest()
		{
			this.BootIntoNFL(NFL_SceneState.Usual);
			LND_BaseTask task = ((LND_BaseTask[])Landing("_taskManager._tasks"))[0];
			Assert.Equal(QuestState.Unlocked, task.state);

			this.Type("Left", "Use", "Use");
			Assert.Equal(task.questName, QuestManager.I.mainQuest.questName);
			Assert.Equal(QuestState.Active, SaveManager.I.activeSlot.questStorage.quests[task.questName].state);

			this.Type("Use");
			Assert.False(QuestManager.I.hasMainQuest);
			Assert.Equal(QuestState.Unlocked, SaveManager.I.activeSlot.questStorage.quests[task.questName].state);
		}

		// The mailbox's postcard (130 mushrooms): with the slot's 100 the buy button is refused and nothing is spent; with
		// 140 it is paid once, and the postcard's tab opens; a later press of the button spends nothing more, nor one after
		// a visit to the shop, nor one in the next run (the slot written as a race's end writes it).
		[Fact]
		public void APostcardIsBoughtOnceAndRefusedWithoutTheMoney()
		{
			this.BootIntoNFL(NFL_SceneState.Usual);
			LND_MailboxManager mailbox = LND_MailboxManager.I;

			this.Type("Left", "Left", "Use", "Down", "Use");
			Assert.False(mailbox.isPostcardBought);
			Assert.Equal(100, ItemManager.I.money);

			Assert.True(ItemManager.I.AddMoney(40));
			this.Type("Use");
			Assert.True(mailbox.isPostcardBought);
			Assert.Equal(10, (int)SaveManager.I.activeSlot.itemStorage.money);
			Assert.Equal(ZoneName.MailboxPostcard, zone);

			this.Type("Back", "Use");
			Assert.Equal(10, ItemManager.I.money);

			this.Type("Back", "Back");
			Assert.Equal(ZoneName.World, zone);
			this.Type("Right", "Right", "Use");
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFS.ToString(), kDeltaTime, 600));
			this.Type("Back");
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 600));
			Frames(3);
			this.Type("Left", "Left", "Use", "Down", "Use");
			Assert.True(LND_MailboxManager.I.isPostcardBought);
			Assert.Equal(10, ItemManager.I.money);

			SaveManager.I.Save(true);
			EngineLoop.Reset();
			this.typed.lines.CompleteAdding();
			LandingStoryTests.Boot();
			SaveManager.I.SelectSlot(1);
			SceneLoadManager.I.LoadScene(SceneName.NFL);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 600));
			Frames(3);
			Assert.True(LND_MailboxManager.I.isPostcardBought);
			Assert.Equal(10, ItemManager.I.money);
		}

		// The mailbox's pen pal: the write-letter button opens the friend tab, the wolf's button his letter tab; with no
		// letter yet, the begin-mailing button pays the first answer (50 mushrooms) and his letter shows (its text from
		// the sheet); back on the friend tab and in again, it shows at once, nothing spent.
		[Fact]
		public void AFriendsLetterIsBoughtAndShownInTheMailbox()
		{
			this.BootIntoNFL(NFL_SceneState.Usual);
			LND_LetterController letter = (LND_LetterController)Get(Object.FindObjectOfType<LND_MailboxLetterTab>(), "_letter");

			this.Type("Left", "Left", "Use", "Use");
			Assert.Equal(ZoneName.MailboxFriend, zone);
			this.Type("Use");
			Assert.Equal(ZoneName.MailboxLetter, zone);
			Assert.False(letter.gameObject.activeSelf);

			this.Type("Use");
			Assert.True(letter.gameObject.activeSelf);
			Assert.Equal("Hello friend! Write to me from the forest.", letter.GetComponentInChildren<UnityEngine.UI.Text>(true).text);
			Assert.Equal(1, SaveManager.I.activeSlot.letterFriendStorage.friends[LetterFriendName.Wolf].unlockedLetterCount);
			Assert.Equal(50, ItemManager.I.money);
			Frames(30);
			Assert.Equal(1f, ((CanvasGroup)Get(letter, "_noteCanvasGroup")).alpha);

			this.Type("Back");
			Assert.Equal(ZoneName.MailboxFriend, zone);
			Assert.False(letter.gameObject.activeSelf);
			this.Type("Use");
			Assert.True(letter.gameObject.activeSelf);
			Assert.Equal(50, ItemManager.I.money);
		}

		// After the shop's introduction, input starts on the shop: down is the repair box, whose press with the car
		// working starts the race, writing the next step (the callboard's introduction) into the slot; the race scene
		// loads once the screen has faded.
		[Fact]
		public void TheRepairBoxOfAWorkingCarStartsTheRaceAndMovesTheStoryOn()
		{
			this.BootIntoNFL(NFL_SceneState.AfterShopPresentation);
			this.Type("Down", "Use");
			Assert.Equal(NFL_SceneState.CallboardPresentation, SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState.value);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
			Assert.Equal(SceneName.NFL, SceneLoadManager.I.previousSceneName);
		}

		// KCL's tic-tac-toe on a new game (hard: the computer plays X and starts, a move each visit). Left of the shop is the
		// board's middle right cell: a free cell's press places the player's O (kept in the slot); a second press in the
		// same visit, on the cell below or above, moves that O there instead of adding one. The next visit the computer answers.
		[Fact]
		public void TheTicTacToeCellsAreWalkedToAndPressed()
		{
			this.BootInto(SceneName.KCL, slot => slot.persistentBiomeData.kc.landing.sceneState = KCL_SceneState.Usual);
			TicTacToe.Game game = SaveManager.I.activeSlot.xoStorage.game;
			Assert.Equal(1, game.moveCount);

			// The computer's first move is one of its equal picks: the player's cells are the free ones beside it.
			int col = game.board[1, 2] == TicTacToe.Piece.None ? 2 : 1;
			this.Type(col == 2 ? new[] { "Left", "Use" } : new[] { "Left", "Left", "Use" });
			Assert.Equal((2, TicTacToe.Piece.O), (game.moveCount, game.board[1, col]));

			int row = game.board[2, col] == TicTacToe.Piece.None ? 2 : 0;
			this.Type(row == 2 ? "Down" : "Up", "Use");
			Assert.Equal((2, TicTacToe.Piece.None, TicTacToe.Piece.O), (game.moveCount, game.board[1, col], game.board[row, col]));

			SceneLoadManager.I.LoadScene(SceneName.Master);
			Frames(3);
			SceneLoadManager.I.LoadScene(SceneName.KCL);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.KCL.ToString(), kDeltaTime, 600));
			Frames(3);
			game = SaveManager.I.activeSlot.xoStorage.game;
			Assert.Equal((3, TicTacToe.Piece.O), (game.moveCount, game.board[row, col]));
		}
	}
}
