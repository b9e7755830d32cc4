/*
 * Starts a game in slot 1, unlocks a travel-book photo, and checks both the change event and the
 * content state. It then tries a second capture of the same photo and a move back to Locked, and
 * neither may have any effect. After an explicit save and a reset, slot 1's stored photo must
 * equal the first capture and its state must stay Unlocked.
 */
using TravelBook;
using TravelBookInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class TravelBookTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		[Fact]
		public void AnUnlockedPhotoIsKeptInTheSlotsTravelBookAndReadBackNextSession()
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => SaveManager.I != null, kDeltaTime, 10));
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);

			TravelBookManager book = TravelBookManager.I;
			// Starts at Locked, so the assertion only passes if the handler ran with the new
			// state.
			ContentState changedTo = ContentState.Locked;
			book.onContentStateChanged += (name, previous, state) => changedTo = state;
			TravelBookPhotoData photo = new TravelBookPhotoData(ContentName.NF_Photo_DeadTree, ChuSkinName.chu123, CarName.Ghost, PetName.NONE, NPCName.NONE, true);
			book.UnlockPhoto(photo);

			Assert.Equal(ContentState.Unlocked, changedTo);
			Assert.Equal(ContentState.Unlocked, book.GetContentState(ContentName.NF_Photo_DeadTree));
			// Only a locked photo is unlocked by a capture: a later one is not taken.
			book.UnlockPhoto(new TravelBookPhotoData(ContentName.NF_Photo_DeadTree, ChuSkinName.chu123, CarName.Handicraft, PetName.NONE, NPCName.NONE, false));
			// States only move forward.
			book.SetContentState(ContentName.NF_Photo_DeadTree, ContentState.Locked);

			SaveManager.I.Save(true);
			EngineLoop.Reset();
			TravelBookStorage storage = SaveManager.I.GetSlot(1).travelBookStorage;
			Assert.Equal(photo, storage.photos[ContentName.NF_Photo_DeadTree]);
			Assert.Equal(ContentState.Unlocked, storage.contentStates[ContentName.NF_Photo_DeadTree]);
		}
	}
}
