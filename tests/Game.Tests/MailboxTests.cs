using System;
using System.Reflection;
using DALRITRO.Landings;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class MailboxTests : SaveFolderTest
	{
		private readonly LND_MailboxManager mailbox;

		// A landing's mailbox as its scene holds it, over a game started in slot 1 (first biome, 100 mushrooms).
		public MailboxTests()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);

			// The wolf writes from the first biome: a letter that comes by itself, one that needs an
			// answer, and one for the next biome. The crow only writes from the next biome.
			LND_LetterFriendPreset wolf = Friend(LetterFriendName.Wolf,
				Letter(LetterFriendName.Wolf, BiomeName.NightForest, true),
				Letter(LetterFriendName.Wolf, BiomeName.NightForest, false),
				Letter(LetterFriendName.Wolf, BiomeName.WinterForest, false));
			LND_LetterFriendPreset crow = Friend(LetterFriendName.Crow,
				Letter(LetterFriendName.Crow, BiomeName.WinterForest, true));
			LND_LetterFriendPresetContainer friends = ScriptableObject.CreateInstance<LND_LetterFriendPresetContainer>();
			Set(Get(friends, "_list"), "_list", new[] { wolf, crow });
			LND_LetterCostContainer costs = ScriptableObject.CreateInstance<LND_LetterCostContainer>();
			Set(Get(costs, "_costs"), "_list", new[] { 5, 15, 25 });

			this.mailbox = new GameObject("Mailbox").AddComponent<LND_MailboxManager>();
			Set(this.mailbox, "_friendPresets", friends);
			Set(this.mailbox, "_letterCosts", costs);
		}

		[Fact]
		public void PenPalsSendTheirLettersInTheSlotAndAnswersArePaidByLetterCount()
		{
			LND_LetterFriend wolf = this.mailbox.friendServer.GetFriend(LetterFriendName.Wolf);
			LND_LetterFriend crow = this.mailbox.friendServer.GetFriend(LetterFriendName.Crow);
			Assert.Same(wolf, SaveManager.I.activeSlot.letterFriendStorage.friends[LetterFriendName.Wolf]);
			Assert.True(wolf.isUnlocked);
			Assert.False(crow.isUnlocked);

			// After a race, only the letter that needs no answer arrives; the crow is not yet met.
			this.mailbox.ReceiveLetters();
			this.mailbox.ReceiveLetters();
			Assert.Equal(1, wolf.unlockedLetterCount);
			Assert.Equal(0, crow.unlockedLetterCount);
			this.mailbox.InitMailbox();
			Assert.Equal(1, this.mailbox.unreadLetterCount);
			wolf.MarkLettersAsRead();
			this.mailbox.InitMailbox();
			Assert.Equal(0, this.mailbox.unreadLetterCount);

			// The answer costs the price of the second letter and brings it.
			Assert.Equal(15, this.mailbox.GetNextLetterCost(wolf));
			Assert.Equal(MailboxBuyStatus.Success, this.mailbox.BuyNextLetter(wolf));
			Assert.Equal(2, wolf.unlockedLetterCount);
			Assert.Equal(85, (int)SaveManager.I.activeSlot.itemStorage.money);
			this.mailbox.InitMailbox();
			Assert.Equal(1, this.mailbox.unreadLetterCount);

			// The third letter belongs to the next biome: nothing to buy, nothing spent.
			Assert.Equal(MailboxBuyStatus.AlreadyBought, this.mailbox.BuyNextLetter(wolf));
			Assert.Equal(2, wolf.unlockedLetterCount);
			Assert.Equal(85, ItemManager.I.money);
		}

		private static LND_LetterPreset Letter(LetterFriendName friend, BiomeName biome, bool autoAnswer)
		{
			LND_LetterPreset letter = ScriptableObject.CreateInstance<LND_LetterPreset>();
			Set(letter, "_friendName", (LetterFriendNameStableEnum)friend);
			Set(letter, "_unlockInBiome", (BiomeNameStableEnum)biome);
			Set(letter, "_isAutoAnswer", autoAnswer);
			return letter;
		}

		private static LND_LetterFriendPreset Friend(LetterFriendName name, params LND_LetterPreset[] letters)
		{
			LND_LetterFriendPreset preset = ScriptableObject.CreateInstance<LND_LetterFriendPreset>();
			Set(preset, "_friendName", (LetterFriendNameStableEnum)name);
			Set(preset, "_location", (BiomeNameStableEnum)letters[0].unlockInBiome);
			Set(preset, "_letters", letters);
			return preset;
		}

	}
}
