// The race pets of the usual race scenes, in the table syntax of Supplies.cs: the race's pet controller, its container of
// the pets' prefabs, and the horn pick-up that calls the pet.
namespace Start
{
	public static partial class Supplies
	{
		// The race's pet controller, the pets' parent its root, and its container holding a prefab of each pet src/ has (the
		// Random choice is one of the unlocked pets: it has none). Each prefab holds the parts its code reads: the fox's UI goes
		// on its placeholder in the backpack, the ferret's backpack with its slot into the race's inventory, the chameleon on
		// Chu's pivot; the goat's surface effects wait off until their link. Presets keep their own values (the goat's runtime
		// values are set: GoatWork); animators, sprites and sounds are blank placeholders.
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
				Supplies.Under(pets + ".2", Supplies.RobotWork()),
				Supplies.Under(pets + ".3:FerretRacePet", "._preset", "._animator", "+Rigidbody2D", "._body=.Rigidbody2D", "._rotationRoot",
					"._backpack+RectTransform", "._backpack._animator", "._backpack._slotController._slot+RectTransform._button",
					"._backpack._slotController._slot._backlight._button+Image", "._backpack._slotController._container",
					"._backSurfaceProbe", "._frontSurfaceProbe", "._surfaceReporter", "._talkPlayer:RandomAudioClipPlayer._source"),
				Supplies.Under(pets + ".4:GoatRacePet", "._preset", "._animator", "+Rigidbody2D", "._body=.Rigidbody2D", "._rotationRoot",
					"._recycleSlave", "._backSurfaceProbe", "._frontSurfaceProbe", "._surfaceReporter", "._horns+Rigidbody2D",
					"._horns._body=._horns.Rigidbody2D", "._hitParticles", "._jumpSurfaceEffects.gameObject.SetActive#False",
					"._slideSurfaceEffects.gameObject.SetActive#False", "._talkPlayer:RandomAudioClipPlayer._source"),
				Supplies.Under(pets + ".4", Supplies.GoatWork()),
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

		// The goat's work on the track: its preset's runtime values (the engine copies them from the asset as it loads it; the
		// start's assets are not loaded, so they are set here): the serialized defaults where the preset has them, plain move
		// data for each phase where it has none (up to 10 a second, 20 a second² either way, easing within 2 of its target; no
		// prediction: its predicted place adds its speed to its body's velocity, so a predicting goat settles short of its
		// target, never within the threshold that makes it follow). Its body has no gravity and a drag of 0.5 for the ground's
		// friction, its surface reporter a 1×2 trigger: the stand-in's contacts meet every layer, and a goat on solid feet
		// would shove the car as it passes it. Its horns' trigger (their body kinematic: its simulation is their switch) meets
		// the obstacles' damagers, its recycler slave's the camera's recycler. No identity types: it jumps and is thrusted on
		// no marked trigger.
		private static string[] GoatWork()
		{
			string[] work =
			{
				"._preset.maxActivityWork#4",
				"._preset.maxActivityTime#30",
				"._preset.startOffset#-1",
				"._preset.normalVehicleOffset#0.7",
				"._preset.shortThrustedVehicleOffset#1.2",
				"._preset.longThrustedVehicleOffset#1.8",
				"._preset.leaveOffset#-1",
				"._preset.targetThreshold#0.01",
				"._preset.refSpeedRange.min#2.5",
				"._preset.refSpeedRange.max#4",
				"._preset.animSpeedRange.min#0.8",
				"._preset.animSpeedRange.max#1.5",
				"._preset.angleSmoothing#0.5",
				"._preset.fallenAngularDrag#2",
				"._preset.closeWorkDuration#0.25",
				"._preset.gallopSampleDistance#0.1",
				"._preset.gallopHeightThreshold#0.1",
				"._preset.gallopDuration#2",
				"._preset.maxIdentityDistance#1",
				"._preset.usualJumpVelocity#1.2,2.2",
				"._preset.forwardJumpDistance#0.25",
				"._preset.forwardJumpVelocity#1.2,2.2",
				"._preset.shortThrustDistance#0.8",
				"._preset.shortThrustDuration#1.25",
				"._body.gravityScale#0",
				"._body.drag#0.5",
				"._surfaceReporter+BoxCollider2D",
				"._surfaceReporter.BoxCollider2D.size#1,2",
				"._surfaceReporter.BoxCollider2D.isTrigger#True",
				"._horns+BoxCollider2D",
				"._horns.BoxCollider2D.isTrigger#True",
				"._horns.Rigidbody2D.bodyType#Kinematic",
				"._recycleSlave+BoxCollider2D",
				"._recycleSlave.BoxCollider2D.isTrigger#True",
			};
			foreach (string phase in new[] { "approach", "follow", "shortThrust", "longThrust", "leave" })
			{
				work = Supplies.With(work, Supplies.Under("._preset." + phase + "MoveData.",
					"maxAccelerationTime#0.1", "xSpeedRange.max#10", "xAccelerationRange.min#-20",
					"xAccelerationRange.max#20", "xPosRefDistanceRange.max#2", "xNegRefDistanceRange.min#-2"));
			}
			return work;
		}

		// The robot's work on the track, as the goat's: its preset's serialized defaults as its runtime values, and plain move
		// data for each phase (either way along each axis: up to 10 a second, 20 a second², easing within 2 of its target; no
		// tilt). It flies by its own code, above the car, whose damage its beam repairs.
		private static string[] RobotWork()
		{
			string[] work =
			{
				"._preset.maxActivityWork#4",
				"._preset.maxActivityTime#30",
				"._preset.startOffset#-1,1",
				"._preset.vehicleOffset#0.32,0.5",
				"._preset.leaveOffset#2,4",
				"._preset.targetThreshold#0.01",
				"._preset.refSpeedRange.min#2.5",
				"._preset.refSpeedRange.max#4",
				"._preset.animSpeedRange.min#0.8",
				"._preset.animSpeedRange.max#1.5",
				"._preset.minHeight#0.1",
				"._preset.heightPredictionTime#0.25",
				"._preset.heightFilter#0.1",
				"._preset.healingBeamStartAngle#-90",
				"._preset.healingDuration#2",
				"._preset.coolDownDuration#20",
			};
			foreach (string phase in new[] { "approach", "follow", "leave" })
			{
				work = Supplies.With(work, Supplies.Under("._preset." + phase + "MoveData.",
					"maxAccelerationTime#0.1", "predictionTime#0.1", "slowDistanceThreshold#-0.2", "xSpeedRange.min#-10",
					"xSpeedRange.max#10", "ySpeedRange.min#-10", "ySpeedRange.max#10", "xAccelerationRange.min#-20",
					"xAccelerationRange.max#20", "yAccelerationRange.min#-20", "yAccelerationRange.max#20",
					"xPosRefDistanceRange.max#2", "xNegRefDistanceRange.min#-2", "yPosRefDistanceRange.max#2",
					"yNegRefDistanceRange.min#-2"));
			}
			return work;
		}
	}
}
