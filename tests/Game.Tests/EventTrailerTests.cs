// The swamp's boss race (MIVOTRA): the race manager and the trailer the vehicle tows.
using MIVOTRA;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class EventTrailerTests : SaveFolderTest
	{
		// MIVOTRA loaded from the start reads the swamp boss's intro flag and clears it
		// as the intro starts (once a session). While the intro plays, the trailer is held in its intro mode and the
		// generators, the distance markers and the race UI are off; once both intro dialogues are over, they are back on.
		// The propeller bought in the shop is in the race's bag: a typed Use lifts the trailer on its balloons and
		// unlocks the yeti photo; its time over (takeoff and keep, 4.5 s), the balloons hide. (The route from SWL and the
		// win at the last marker are the boss race test's MIVOTRA row.)
		[Fact]
		public void TheSwampBossSceneClearsItsIntroFlagPlaysTheIntroWithGameplayOffAndThePropellerLiftsTheTrailer()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(null, typed);
				SlotBiomeData.SessionBiomeData session = SaveManager.I.activeSlot.sessionBiomeData;
				Assert.True(session.sw.boss.intro);
				ItemManager.I.AlterShopItemState(kPropeller);

				MIVOTRA_Manager manager = BossScenes.Load<MIVOTRA_Manager>(SceneName.MIVOTRA);

				Assert.True(manager.isIntro);
				Assert.False(session.sw.boss.intro);
				Trailer trailer = (Trailer)Fields.Get(manager, "_trailer");
				Behaviour markers = (Behaviour)Fields.Get(manager, "_markerGenerator");
				Assert.Equal(Trailer.Mode.Intro, trailer.mode);
				Assert.False(manager.worldBuilder.obstacleGenerator.enabled || markers.enabled);
				Assert.Equal(0f, ((CanvasGroup)Fields.Get(manager.raceCounters, "_canvasGroup")).alpha);
				Assert.True(EngineLoop.RunUntil(() => manager.worldBuilder.obstacleGenerator.enabled, BossScenes.kDeltaTime, 60 * 20));
				Assert.True(markers.enabled);
				Assert.Equal(Trailer.Mode.Usual, trailer.mode);

				GameObject[] balloons = System.Array.ConvertAll((MIVOTRA.TrailerInternal.TrailerBalloons[])Fields.Get(trailer, "_balloons"),
					b => (GameObject)Fields.Get(b, "_view"));
				Assert.All(balloons, view => Assert.False(view.activeSelf));
				Assert.True(EngineLoop.RunUntil(() => RaceInventory.I.slotsController.countUsedSlots == 1, BossScenes.kDeltaTime, 60 * 5));
				typed.Type("Use");
				Assert.True(EngineLoop.RunUntil(() => balloons[0].activeSelf, BossScenes.kDeltaTime, 10));
				Assert.All(balloons, view => Assert.True(view.activeSelf));
				Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.SW_Photo_Yeties));
				Assert.True(EngineLoop.RunUntil(() => !balloons[0].activeSelf, BossScenes.kDeltaTime, 60 * 5));
				Assert.All(balloons, view => Assert.False(view.activeSelf));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// The propeller's shop item (the start's tool items: the steppe's first).
		private const int kPropeller = 109;
	}
}
