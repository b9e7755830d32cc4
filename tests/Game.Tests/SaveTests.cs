/*
 * Tests SaveManager's progress file across engine sessions. Each test writes through the manager,
 * usually ends the session with EngineLoop.Reset, and checks both the file on disk and the manager
 * created next. Helpers save slot 1 and rewrite the file's version, so migration, refusal of a
 * newer version, a lost main file and a damaged payload all start from a real save. The Encryption
 * tests check the password format directly.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class SaveTests : SaveFolderTest
	{
		private const string kProgress = "Progress.json";

		// Starts a game in slot 1 (CreateSlot saves), makes it active and ends the session: EngineLoop.Reset destroys
		// SaveManager, which saves the active slot.
		private void SaveGameInSlotOne()
		{
			SaveManager manager = SaveManager.I;
			manager.CreateSlot(1, SlotCardColor.Magenta);
			manager.SelectSlot(1);
			manager.activeSlot.vehicleDamage = 3;
			EngineLoop.Reset();
		}

		/// <summary>
		/// Rewrites the number after the version key, keeping the key and its spacing through group
		/// 1. NotEqual fails the test if nothing changed, whether the pattern matched nothing or
		/// the version was already the one given. The new text is returned so callers can compare
		/// the file later.
		/// </summary>
		private string ReplaceVersion(int version)
		{
			string json = File.ReadAllText(this.PathOf(kProgress));
			string changed = Regex.Replace(json, "(\"version\"\\s*:\\s*)-?\\d+", "${1}" + version);
			Assert.NotEqual(json, changed);
			File.WriteAllText(this.PathOf(kProgress), changed);
			return changed;
		}

		[Fact]
		public void ASlotSavedInOneSessionIsReadBackInTheNextAndClearedForGood()
		{
			this.SaveGameInSlotOne();
			Assert.True(File.Exists(this.PathOf(kProgress)));
			// The second write (on destroy) kept the first as the backup.
			Assert.True(File.Exists(this.PathOf(kProgress + ".bak")));

			SaveManager manager = SaveManager.I;
			Assert.True(manager.isConsistent);
			Assert.Equal(1, manager.activeSlotID);
			Assert.Equal(TutorialState.Intro, manager.activeSlot.tutorialState);
			Assert.Equal(SlotCardColor.Magenta, manager.activeSlot.cardColor);
			// Session state is not saved.
			Assert.Equal(0, manager.activeSlot.vehicleDamage);
			// Slot 0 was never created, so it stays at None.
			Assert.Equal(TutorialState.None, manager.GetSlot(0).tutorialState);

			// The cleared slot must also persist: after the reset, slot 1 is still active but back
			// to None and Brown.
			manager.ClearSlot(1);
			EngineLoop.Reset();

			manager = SaveManager.I;
			Assert.Equal(1, manager.activeSlotID);
			Assert.Equal(TutorialState.None, manager.activeSlot.tutorialState);
			Assert.Equal(SlotCardColor.Brown, manager.activeSlot.cardColor);
		}

		// A race's switch to its landing writes the slots as it shows its saving mark, before the landing loads: a run
		// killed on the way keeps the race's progress. The crash is run as the rider's crash animation's event runs it
		// (the stand-in plays no animation).
		[Fact]
		public void ARacesSceneSwitchWritesTheProgressBeforeTheLandingLoads()
		{
			BossScenes.BootIntoSlot();
			SceneLoadManager.I.LoadScene(SceneName.NFR);
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.NFR, 1f / 60f, 600));
			// Runs 60 more frames with a condition that never holds, so the scene settles before
			// the file's baseline is read and a later change can be tied to the crash.
			EngineLoop.RunUntil(() => false, 1f / 60f, 60);
			string before = File.ReadAllText(this.PathOf(kProgress));

			BaseRaceManager.I.failController.Prepare(FailType.Crash);
			BaseRaceManager.I.failController.Run();
			Assert.True(EngineLoop.RunUntil(() => File.ReadAllText(this.PathOf(kProgress)) != before, 1f / 60f, 600));
			// The file changed while the race scene is still current, so the write came before the
			// switch.
			Assert.Equal(SceneName.NFR, SceneLoadManager.I.currentSceneName);
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.NFL, 1f / 60f, 900));
		}

		[Fact]
		public void WithTheMainFileLostTheBackupOfTheWriteBeforeIsRead()
		{
			this.SaveGameInSlotOne();
			File.Delete(this.PathOf(kProgress));

			// The backup is CreateSlot's write: slot 1 started, slot 0 still active.
			SaveManager manager = SaveManager.I;
			Assert.True(manager.isConsistent);
			Assert.Equal(0, manager.activeSlotID);
			Assert.Equal(SlotCardColor.Magenta, manager.GetSlot(1).cardColor);
		}

		[Fact]
		public void CreatingAStartedSlotKeepsItsGameAndClearAllEmptiesEverySlot()
		{
			SaveManager manager = SaveManager.I;
			// Counts onSaveSlotCreated calls. The handler is removed in finally because the event
			// is static and would otherwise outlive this test.
			int created = 0;
			Action<int> onCreated = id => created++;
			SaveManager.onSaveSlotCreated += onCreated;
			try
			{
				manager.CreateSlot(0, SlotCardColor.Red);
				manager.CreateSlot(2, SlotCardColor.Green);
				manager.CreateSlot(0, SlotCardColor.Cyan);
			}
			finally
			{
				SaveManager.onSaveSlotCreated -= onCreated;
			}
			// Three calls raised two events: recreating the started slot 0 raised nothing and kept
			// Red rather than Cyan.
			Assert.Equal(2, created);
			Assert.Equal(SlotCardColor.Red, manager.GetSlot(0).cardColor);

			manager.ClearAll();
			EngineLoop.Reset();

			manager = SaveManager.I;
			// The v0 slot count bounds the check, so every slot must be empty after ClearAll, not
			// just the ones created here.
			for (int i = 0; i < SaveVersioning.v0.SaveStorage.kSlotsCount; i++)
			{
				Assert.Equal(TutorialState.None, manager.GetSlot(i).tutorialState);
			}
		}

		[Fact]
		public void AnOlderFileMigratesWithItsSlotsAndIsWrittenBackAsTheCurrentVersion()
		{
			this.SaveGameInSlotOne();
			this.ReplaceVersion(SaveVersioning.v0.NullSaveStorageContainer.kVersion);

			SaveManager manager = SaveManager.I;
			Assert.True(manager.isConsistent);
			Assert.Equal(1, manager.activeSlotID);
			Assert.Equal(SlotCardColor.Magenta, manager.activeSlot.cardColor);

			EngineLoop.Reset();
			// The file on disk must now carry version 0; the \b stops a longer number such as 01
			// from matching.
			Assert.Matches("\"version\"\\s*:\\s*0\\b", File.ReadAllText(this.PathOf(kProgress)));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ANewerOrUnreadableFileMakesTheManagerInconsistentAndIsNeverOverwritten(bool isNewer)
		{
			string kept = "{ not json";
			if (isNewer)
			{
				this.SaveGameInSlotOne();
				kept = this.ReplaceVersion(SaveVersioning.v0.SaveStorageContainer.kVersion + 1);
			}
			else
			{
				File.WriteAllText(this.PathOf(kProgress), kept);
			}

			SaveManager manager = SaveManager.I;
			Assert.False(manager.isConsistent);
			// The game runs on empty slots and writes nothing.
			Assert.Equal(TutorialState.None, manager.GetSlot(1).tutorialState);
			manager.CreateSlot(0, SlotCardColor.Red);
			manager.ClearAll();
			EngineLoop.Reset();
			// CreateSlot, ClearAll and the save on reset must all leave the file equal to the kept
			// text.
			Assert.Equal(kept, File.ReadAllText(this.PathOf(kProgress)));
		}

		[Fact]
		public void ATamperedPayloadLoadsAsEmptySlotsAndTheNextSaveReplacesIt()
		{
			this.SaveGameInSlotOne();
			string json = File.ReadAllText(this.PathOf(kProgress));
			// Captures the base64 text stored under safeStorage; flipping one bit at byte 40 keeps
			// it valid base64 but makes it undecryptable.
			Match payload = Regex.Match(json, "\"safeStorage\"\\s*:\\s*\"([^\"]+)\"");
			Assert.True(payload.Success);
			string cipher = payload.Groups[1].Value;
			string tampered = Convert.ToBase64String(Flip(Convert.FromBase64String(cipher), 40));
			File.WriteAllText(this.PathOf(kProgress), json.Replace(cipher, tampered));

			// The storage does not decrypt: the file still counts as consistent, with fresh slots.
			SaveManager manager = SaveManager.I;
			Assert.True(manager.isConsistent);
			// With fresh slots, slot 0 is active again.
			Assert.Equal(0, manager.activeSlotID);
			Assert.Equal(TutorialState.None, manager.GetSlot(1).tutorialState);

			EngineLoop.Reset();
			Assert.DoesNotContain(tampered, File.ReadAllText(this.PathOf(kProgress)));
		}

		[Fact]
		public void EncryptionRoundTripsUnderAFreshSaltEachTime()
		{
			// The message includes non-ASCII characters, so the round trip also covers text
			// encoding.
			const string message = "{\"slots\":[1,2,3]} \u00e4\u00f6\u00fc";
			string first = Encryption.SimpleEncryptWithPassword(message, "password");
			string second = Encryption.SimpleEncryptWithPassword(message, "password");

			Assert.NotEqual(first, second);
			Assert.Equal(message, Encryption.SimpleDecryptWithPassword(first, "password", 0));
			Assert.Equal(message, Encryption.SimpleDecryptWithPassword(second, "password", 0));
		}

		[Theory]
		[InlineData("altered")]
		[InlineData("too short")]
		[InlineData("not base64")]
		public void EncryptionRefusesATamperedText(string change)
		{
			string cipher = Encryption.SimpleEncryptWithPassword("the progress", "password");
			byte[] data = Convert.FromBase64String(cipher);
			switch (change)
			{
				case "altered":
					// Salt 0..15, nonce 16..27, tag 28..43, then the cipher text.
					cipher = Convert.ToBase64String(Flip(data, 50));
					break;
				case "too short":
					// 43 bytes is one short of salt, nonce and tag together (16 + 12 + 16 = 44),
					// so there is no room even for an empty cipher text.
					cipher = Convert.ToBase64String(data, 0, 43);
					break;
				default:
					// '#' is not a base64 character, so decoding the text fails before any
					// decryption.
					cipher = "#" + cipher;
					break;
			}

			Assert.Null(Encryption.SimpleDecryptWithPassword(cipher, "password", 0));
		}

		/// <summary>
		/// Returns a copy with the lowest bit of one byte inverted, leaving the caller's array
		/// unchanged.
		/// </summary>
		private static byte[] Flip(byte[] data, int index)
		{
			byte[] copy = (byte[])data.Clone();
			copy[index] ^= 0x01;
			return copy;
		}
	}
}
