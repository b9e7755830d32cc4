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
		// MIVOTRA loaded from the booted start: its manager wakes with the session's intro flag (the race's own start
		// stops before the vehicle, which is handed to it as its loader would). The trailer hitched as the manager's start
		// does sits behind the vehicle, its joint on the vehicle's body. The vehicle's propeller used: the trailer's
		// balloons show and the yeti photo is unlocked; the propeller's time over (takeoff and keep, 4.5 s), they hide.
		[Fact]
		public void ThePropellerLiftsTheTrailerOnItsBalloonsUntilItsTimeIsOverAndUnlocksTheYetiPhoto()
		{
			BossScenes.BootIntoSlot();
			MIVOTRA_Manager manager = BossScenes.Load<MIVOTRA_Manager>(SceneName.MIVOTRA);
			Assert.True(manager.isIntro);
			BaseVehicleController vehicle = BossScenes.HandVehicle(manager);
			Transform hitch = new GameObject("TrailerPoint").transform;
			hitch.SetParent(vehicle.transform, false);
			Fields.Set(vehicle, "_trailerPoint", hitch);
			Trailer trailer = (Trailer)Fields.Get(manager, "_trailer");
			trailer.Init(vehicle);
			Assert.Equal(vehicle.transform.position + new Vector3(-0.4f, 0.2f, 0f), trailer.transform.position);
			AnchoredJoint2D joint = ((AnchoredJoint2D[])Fields.Get(trailer, "_connectionJoints"))[0];
			Assert.Same(vehicle.bodyRigidbody, joint.connectedBody);
			Assert.True(joint.enabled);
			GameObject[] balloons = System.Array.ConvertAll((MIVOTRA.TrailerInternal.TrailerBalloons[])Fields.Get(trailer, "_balloons"),
				b => (GameObject)Fields.Get(b, "_view"));
			// The scene holds the balloons hidden.
			System.Array.ForEach(balloons, view => view.SetActive(false));

			// The propeller as the vehicle's modificator controller sets it up, its holder from the dispatcher's prefabs.
			ModificatorHolderContainer holders = ScriptableObject.CreateInstance<ModificatorHolderContainer>();
			ModificatorHolderContainer.Entry entry = new ModificatorHolderContainer.Entry { type = ModificatorHolder.Propeller,
				prefab = RaceStage.Prefab<PropellerModificatorHolder>("PropellerHolder") };
			Fields.Set(Fields.Get(holders, "_holders"), "_list", new[] { entry });
			RaceStage.Enable(holders);
			ModificatorHolderDispatcher dispatcher = new GameObject("Dispatcher").AddComponent<ModificatorHolderDispatcher>();
			Fields.Set(dispatcher, "_holderPrefabs", holders);
			PropellerModificator propeller = RaceStage.Child<PropellerModificator>(vehicle.transform, "Propeller");
			propeller.Init(vehicle, null, dispatcher);

			Assert.True(propeller.Use());
			Assert.All(balloons, view => Assert.True(view.activeSelf));
			Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.SW_Photo_Yeties));
			EventScenes.Frames(4 * 60);
			Assert.All(balloons, view => Assert.True(view.activeSelf));
			EventScenes.Frames(60);
			Assert.All(balloons, view => Assert.False(view.activeSelf));
		}
	}
}
