// The race pets of the usual race scenes, in the table syntax of Supplies.cs: the race's pet controller, its container of
// the pets' prefabs, and the horn pick-up that calls the pet.
namespace Start
{
	public static partial class Supplies
	{
		// The race's pet controller, the pets' parent its root, and its container holding a prefab of each pet src/ has (the
		// Random choice is one of the unlocked pets: it has none). Each prefab holds the parts its code reads: the fox's UI goes
		// on its placeholder in the backpack, the ferret's backpack with its slot into the race's inventory, the chameleon on
		// Chu's pivot; the goat's surface effects wait off until their link. Presets keep their own values; animators, sprites
		// and sounds are blank placeholders.
		private static string[] Pets()
		{
			string pets = "_petController._petContainer._pets._list";
			return Supplies.Join(new[]
			{
				"_petController._root",
				pets + "[6]",
				"/FoxPlaceholder:FoxRacePetPlaceholder@/RaceInventory",
				"_vehicleLoader._driverLoader._drivers._chuDriverPrefab._chameleonPivot",
			},
				Supplies.Under(pets + ".0:FoxRacePet", "._preset", "._animator", "._ui",
					"._shuffleBacklight:UIBacklightButton._button+Image", "._shuffleButton=._shuffleBacklight._button"),
				Supplies.Under(pets + ".1:OwlyRacePet", "._preset", "._animator", "._speechBubble",
					"._talkPlayer:RandomAudioClipPlayer._source", "._wingbeatPlayer:RandomAudioClipPlayer._source"),
				Supplies.Under(pets + ".2:RobotRacePet", "._preset", "._animator", "._beamSprite", "._beamEnd"),
				Supplies.Under(pets + ".3:FerretRacePet", "._preset", "._animator", "+Rigidbody2D", "._body=.Rigidbody2D", "._rotationRoot",
					"._backpack+RectTransform", "._backpack._animator", "._backpack._slotController._slot+RectTransform._button",
					"._backpack._slotController._slot._backlight._button+Image", "._backpack._slotController._container",
					"._backSurfaceProbe", "._frontSurfaceProbe", "._surfaceReporter", "._talkPlayer:RandomAudioClipPlayer._source"),
				Supplies.Under(pets + ".4:GoatRacePet", "._preset", "._animator", "+Rigidbody2D", "._body=.Rigidbody2D", "._rotationRoot",
					"._recycleSlave", "._backSurfaceProbe", "._frontSurfaceProbe", "._surfaceReporter", "._horns+Rigidbody2D",
					"._horns._body=._horns.Rigidbody2D", "._hitParticles", "._jumpSurfaceEffects.gameObject.SetActive#False",
					"._slideSurfaceEffects.gameObject.SetActive#False", "._talkPlayer:RandomAudioClipPlayer._source"),
				Supplies.Under(pets + ".5:ChameleonRacePet", "._preset", "._animator", "+Rigidbody2D", "._body=.Rigidbody2D", "._tongueSprite",
					"._skin._material", "._skin._afraidMaps[1]", "._tongueOutAudio:RandomAudioClipPlayer._source",
					"._tongueInAudio:RandomAudioClipPlayer._source"),
				// The horn pick-up beside the rain drum (the generator's second config, three in its pool as the drum's): it weighs
				// nothing while no pet waits.
				Supplies.Under("_worldBuilder._powerupGenerator._configsList._list.1", "._poolSize#3",
					"._powerup:HornPowerup+CircleCollider2D@/Prefabs:Transform",
					"._powerup._collider=._powerup.CircleCollider2D",
					"._powerup.CircleCollider2D.isTrigger#True",
					"._powerup._preset",
					"._powerup._root",
					"._powerup._audio",
					"._powerup._animator",
					"._powerup._recyclerSlave+BoxCollider2D",
					"._powerup._recyclerSlave.BoxCollider2D.isTrigger#True"));
		}
	}
}
