// Boss races: the travel-book photos the boss scenes unlock.
using Xunit;

namespace Game.Tests
{
	using TravelBook;

	[Collection("Engine")]
	public class BossPhotoTests : SaveFolderTest
	{
		// The DDB manager, as the scene's start leaves it, listens to the distance markers: passing the second one
		// unlocks the boss photo in the travel book; the first does not. The test drives the car through the markers.
		[Fact]
		public void PassingTheSecondMarkerOfTheDeadDesertBossUnlocksItsPhoto()
		{
			BossScenes.BootIntoSlot();
			DDB.DDB_Manager manager = BossScenes.Load<DDB.DDB_Manager>(SceneName.DDB);
			int passed = 0;
			System.Action<int, int, float> count = (index, total, distance) => passed++;
			BaseDistanceMarker.onPass += count;
			try
			{
				Assert.True(BossScenes.Drive(manager, () => passed == 1, 60));
				Assert.Equal(ContentState.Locked, TravelBookManager.I.GetContentState(ContentName.DD_Photo_Boss));

				Assert.True(BossScenes.Drive(manager, () => passed == 2, 60));
				Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.DD_Photo_Boss));
			}
			finally
			{
				BaseDistanceMarker.onPass -= count;
			}
		}
	}
}
