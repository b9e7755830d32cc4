// Boss races: the travel-book photos the boss scenes unlock.
using Xunit;

namespace Game.Tests
{
	using TravelBook;

	[Collection("Engine")]
	public class BossPhotoTests : SaveFolderTest
	{
		// The DDB manager, as the scene's start leaves it, listens to the distance markers: passing the second one
		// unlocks the boss photo in the travel book; the first does not.
		[Fact]
		public void PassingTheSecondMarkerOfTheDeadDesertBossUnlocksItsPhoto()
		{
			BossScenes.BootIntoSlot();
			BossScenes.Load<DDB.DDB_Manager>(SceneName.DDB);
			Assert.Equal(ContentState.Locked, TravelBookManager.I.GetContentState(ContentName.DD_Photo_Boss));

			BossScenes.PassMarker(0, 5);
			Assert.Equal(ContentState.Locked, TravelBookManager.I.GetContentState(ContentName.DD_Photo_Boss));

			BossScenes.PassMarker(1, 5);
			Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.DD_Photo_Boss));
		}
	}
}
