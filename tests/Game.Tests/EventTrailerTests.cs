// The swamp's boss race (MIVOTRA): the race manager and the trailer the vehicle tows.
using MIVOTRA;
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
		[Fact]
		public void TheSwampBossSceneClearsItsIntroFlagAndPlaysTheIntroWithGameplayOff()
		{
			BossScenes.BootIntoSlot();
			SlotBiomeData.SessionBiomeData session = SaveManager.I.activeSlot.sessionBiomeData;
			Assert.True(session.sw.boss.intro);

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
		}
	}
}
