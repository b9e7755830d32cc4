// The travel book from the start: a photo unlocked in a race shows, rendered, in the journal the landing's backpack opens.
using System;
using DALRITRO.Landings;
using TravelBook;
using TravelBookInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	[Collection("Engine")]
	public class TravelBookJournalTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The photo is unlocked through TravelBookManager.UnlockPhoto (the race's own unlock needs its obstacle reached).
		// The world's bag button is pressed as a typed Use presses it (no route of NFL's world leads to it); the backpack's
		// buttons are clicked: the stand-in has no pointer.
		[Fact]
		public void APhotoUnlockedInARaceShowsInTheJournalOfTheLandingsBackpack()
		{
			BossScenes.BootIntoSlot();
			SceneLoadManager.I.LoadScene(SceneName.NFR);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
			TravelBookManager.I.UnlockPhoto(ContentName.WF_Photo_Lake);
			SceneLoadManager.I.LoadScene(SceneName.NFL);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 600));
			EngineLoop.RunUntil(() => false, kDeltaTime, 60);

			object routeHelper = Fields.Get(NFL_Manager.I, "_routeHelper");
			((WorldBacklightButton)Fields.Get(routeHelper, "_inventoryBagBacklight")).Press();
			object artTab = ((Array)Fields.Get(LND_ItemInventory.I, "_tabs")).GetValue(1);
			LND_ItemInventory.I.OpenTab((InventoryTabBase)artTab);
			object slot = Fields.Get(artTab, "_travelBookSlot");
			((UIBacklightButton)Fields.Get(slot, "_backlight")).button.onClick.Invoke();
			EngineLoop.RunUntil(() => false, kDeltaTime, 60);

			TravelBookController journal = (TravelBookController)Fields.Get(artTab, "_travelBook");
			TravelBookPhoto photo = Array.Find(journal.GetComponentsInChildren<TravelBookPhoto>(true), p => p.contentName == ContentName.WF_Photo_Lake);
			Assert.Equal(ContentState.Unlocked, photo.state);
			Texture texture = ((RawImage)Fields.Get(photo, "_image")).texture;
			Assert.NotNull(texture);
			Assert.Same(TravelBookManager.I.GetTexture(ContentName.WF_Photo_Lake), texture);
		}
	}
}
