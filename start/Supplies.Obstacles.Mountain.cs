// The Rocky Mountains' and Kele City's heavier obstacles and quest obstacles, in the table syntax of Supplies.cs: each a
// method giving the fields of its prefab (under the path of a config's obstacle in its race's entry, Supplies.Races.cs).
// Sizes, places, counts and times are placeholders.
namespace Start
{
	public static partial class Supplies
	{
		// A composite surface (an obstacle's own stretch of ground): a flat slope in, the race's simple slopes in the middle,
		// a flat slope out, each one long.
		private static string[] MountainComposite(string at)
		{
			return new[]
			{
				at + "._beginSlope._path[1]",
				at + "._beginSlope._path.0.p1#0.5,0",
				at + "._beginSlope._path.0.p2#1,0",
				at + "._middleProto:SimpleSlopeSegmentGenerator",
				at + "._endSlopeProto._path[1]",
				at + "._endSlopeProto._path.0.p1#0.5,0",
				at + "._endSlopeProto._path.0.p2#1,0",
			};
		}

		// Each config of the race's obstacles drawn at least once in so many of the others (a placeholder: every kind comes
		// within a drive).
		private static string[] MountainGuarantees(int count, int others)
		{
			string[] entries = new string[count];
			for (int i = 0; i < count; i++)
			{
				entries[i] = "_worldBuilder._obstacleGenerator._configsList._list." + i + "._normalData.guaranteedCount#" + others;
			}
			return entries;
		}

		// A trigger on a part's own box (the part's collider field named).
		private static string[] MountainTrigger(string at, string field)
		{
			return new[] { at + "+BoxCollider2D", at + "." + field + "=" + at + ".BoxCollider2D", at + ".BoxCollider2D.isTrigger#True" };
		}

		// The rolling stones: two or three stones rolling back along the ground, each a damager the car's body meets, its own
		// trigger making it jump.
		private static string[] RollingStonesFields()
		{
			return Supplies.Join(new[]
			{
				"._prefab:RollingStoneDamager+BoxCollider2D@/Prefabs:Transform",
				"._prefab._collider=._prefab.BoxCollider2D",
				"._prefab.BoxCollider2D.isTrigger#True",
				"._prefab.gameObject.tag#Damager",
				"._prefab._animator",
				"._prefab._particleSystem",
				"._prefab._hitAudio:RandomAudioClipPlayer._source",
				"._prefab._hitAudio._container",
				"._preset._countRange.min#2",
				"._preset._countRange.max#3",
				"._preset._hopCurve",
				"._preset._shakeForceCurve",
				"._preset._hitJumpData.curve",
				"._stonesRoot",
				"._floater",
			}, Supplies.MountainTrigger("._prefab._vehicleTrigger", "_trigger"));
		}

		// The bridge: bars hung between two pillars over its own stretch of ground; a car on it brings it down, the abyss's
		// damager beneath.
		private static string[] BridgeFields(string obstacle)
		{
			string points = obstacle + "._preset._ropePrefab._renderer._pointsRoot";
			return Supplies.Join(Supplies.Under(obstacle, Supplies.Join(new[]
			{
				"._leftPillar._knotOrigin",
				"._leftPillar._topRopeOrigin",
				"._leftPillar._bottomRopeOrigin",
				"._rightPillar._knotOrigin",
				"._rightPillar._topRopeOrigin",
				"._rightPillar._bottomRopeOrigin",
				"._barRoot",
				"._ropeRoot",
				"._bridgeFallCameraTarget",
				"._damager.gameObject.tag#Damager",
				// The abyss and its far cliff under the bridge (its ground stays flat: a car on the collapsing bridge drives on).
				"._damager.transform.localPosition#0,-2,0",
				"._cliff.transform.localPosition#0,-2,0",
				"._cliff._damager+BoxCollider2D",
				"._cliff._damager._collider=._cliff._damager.BoxCollider2D",
				"._cliff._damager.BoxCollider2D.isTrigger#True",
				"._cliff._damager.gameObject.tag#Damager",
				"._fakeSurfaceCollider.isTrigger#True",
				"._cameraBackZone+BoxCollider2D",
				"._cameraBackZone.BoxCollider2D.isTrigger#True",
				"._cameraDownZone+BoxCollider2D",
				"._cameraDownZone.BoxCollider2D.isTrigger#True",
				"._idleAudioZone+BoxCollider2D",
				"._idleAudioZone.BoxCollider2D.isTrigger#True",
				"._fallAudio",
				"._idleAudio",
				"._preset._barSize#0.5",
				"._preset._barPrefab._shadow",
				"._preset._barPrefab._particles",
				"._preset._barPrefab._surfaceBody",
				"._preset._barPrefab._ropeConnection",
				"._preset._barPrefab._rainGlow._rainGlowSprite",
				"._preset._barPrefab._vibro",
				"._preset._ropePrefab._knot",
				"._preset._ropePrefab._root",
				"._preset._ropePrefab._controlRoot",
				"._preset._ropePrefab._renderer._pointsRoot",
				"._preset._ropePrefab._animator",
				"._preset._ropePrefab._tearAudio:RandomAudioClipPlayer._source",
				"._preset._ropePrefab._tearAudio._container",
			}, Supplies.Rumble("._preset._barPrefab._vibro._vibrationPreset"), Supplies.MountainTrigger("._damager", "_collider"), Supplies.MountainTrigger("._cliff", "_collider"),
				Supplies.MountainTrigger("._vehicleTrigger", "_collider"), Supplies.MountainComposite("._segmentGeneratorProto"))),
				// The rope's line runs through two points.
				new[] { "/RopePoint0:Transform@" + points, "/RopePoint1:Transform@" + points, "/RopePoint1:Transform.localPosition#0,1,0@" + points });
		}

		// The stalactites: two above the ground, falling when the car crosses the trigger ahead of or behind them, each a damager.
		private static string[] StalactitesFields(string obstacle)
		{
			return Supplies.Join(Supplies.Under(obstacle, Supplies.Join(new[]
			{
				"._preset._stalactitePrefabs[1]+BoxCollider2D",
				"._preset._stalactitePrefabs.0._collider=._preset._stalactitePrefabs.0.BoxCollider2D",
				"._preset._stalactitePrefabs.0.BoxCollider2D.isTrigger#True",
				"._preset._stalactitePrefabs.0.gameObject.tag#Damager",
				"._preset._stalactitePrefabs.0._preset=._preset",
				"._preset._stalactitePrefabs.0._origin",
				"._preset._stalactitePrefabs.0._smashAudio:RandomAudioClipPlayer._source",
				"._preset._stalactitePrefabs.0._smashAudio._container",
				"._preset._stalactitePrefabs.0._smashParticles",
				"._aheadTrigger.transform.localPosition#-2,0,0",
				"._aheadParticles",
				"._passTrigger.transform.localPosition#4,0,0",
			}, Supplies.MountainTrigger("._aheadTrigger", "_trigger"), Supplies.MountainTrigger("._behindTrigger", "_trigger"),
				Supplies.MountainComposite("._segmentGeneratorProto"))), new[]
			{
				"/Stalactite0:StalactitePlaceholder@" + obstacle,
				"/Stalactite0:StalactitePlaceholder.transform.localPosition#1,3,0@" + obstacle,
				"/Stalactite1:StalactitePlaceholder@" + obstacle,
				"/Stalactite1:StalactitePlaceholder.transform.localPosition#2,3,0@" + obstacle,
			});
		}

		// The cave: sections laid ahead of the car until it is warned, a power-up designated; not used in time, its damager
		// meets the car.
		private static string[] CaveFields()
		{
			string[] entries =
			{
				"._preset._randomSectionsPoolSize#6",
				"._preset._solidSectionsPoolSize#6",
				"._preset._reactTime#1",
				"._parallaxLayer._factor#0.9,1",
				"._damager:BoxCollider2D+CaveDamager",
				"._damager.isTrigger#True",
				"._damager.gameObject.tag#Damager",
				"._sectionPoint",
				"._effectVolume",
				"._display",
				"._modificatorSprite",
				"._animator",
				"._hitBumperAudio",
			};
			foreach (string sections in new[] { "._preset._randomSectionsPrefabs", "._preset._solidSectionPrefabs" })
			{
				entries = Supplies.With(entries, sections + "[1]._enterMarker", sections + ".0._exitMarker.localPosition#10,0,0", sections + ".0._spriteRenderers[1]",
					sections + ".0._recyclerSlave+BoxCollider2D", sections + ".0._recyclerSlave.BoxCollider2D.isTrigger#True");
			}
			return entries;
		}

		// The barrels: the obstacle lays one of its three barrels (boxes of their own pool) and goes back to its pool.
		private static string[] BarrelFields()
		{
			string[] entries = { "._preset._barrelPrefabs[3]+BoxCollider2D" };
			for (int i = 0; i < 3; i++)
			{
				string barrel = "._preset._barrelPrefabs." + i;
				entries = Supplies.With(entries,
					barrel + ".BoxCollider2D.isTrigger#True",
					barrel + ".gameObject.tag#Damager",
					barrel + "._particles",
					barrel + "._collapse",
					barrel + "._body",
					barrel + "._recyclerSlave+BoxCollider2D",
					barrel + "._recyclerSlave.BoxCollider2D.isTrigger#True",
					barrel + "._passTrigger:ObstaclePassTrigger._enter+BoxCollider2D",
					barrel + "._passTrigger._exit+BoxCollider2D",
					barrel + "._passTrigger._enter.BoxCollider2D.isTrigger#True",
					barrel + "._passTrigger._exit.BoxCollider2D.isTrigger#True");
			}
			return entries;
		}

		// The rising box: its trigger ahead raises it, its box and its hero damager above it meet the car.
		private static string[] RisingBoxFields()
		{
			return Supplies.Join(new[]
			{
				"._damager=.BoxCollider2D",
				"._particles",
				"._collapse",
				"._body",
				"._trigger.transform.localPosition#-3,0,0",
				"._heroDamager.transform.localPosition#0,1.5,0",
				"._preset",
				"._animator",
			}, Supplies.MountainTrigger("._trigger", "_trigger"), Supplies.MountainTrigger("._heroDamager", "_trigger"));
		}

		// The lava lake: its length the preset's, its ground a flat slope down and up round a middle (placeholders); a vulnerable
		// car's body meeting its box is caught (the permanent lava damage: the car slides to a stop and is stuck); a car leaving
		// its pass trigger unsafe (flown over the lava) unlocks the lava lake's photo.
		private static string[] LavaLakeFields()
		{
			return Supplies.Join(Supplies.LakeFields(), new[]
			{
				"._heatHaze",
				"._particles[1]+ParticleSystem+ParticleSystemRenderer",
				// (Both surfaces' tops level with the ground, so that the car drives on over them.)
				"._surfaceCollider.offset#0,-0.5",
				"._fakeSurfaceCollider.offset#0,-0.5",
				// (The lava's box reaches a tenth above the ground (a placeholder), so that a car on the lake is in it and a car in
				// the air over it is not.)
				".BoxCollider2D.offset#0,-0.4",
			}, Supplies.MountainTrigger("._vehicleTrigger", "_collider"), Supplies.MountainComposite("._segmentGeneratorProto"));
		}

		// The spices: two or three volcanoes along the ground, each one's ejection a particle system.
		private static string[] VolcanoesFields()
		{
			return new[]
			{
				"._preset._countRange.min#2",
				"._preset._countRange.max#3",
				"._preset._prefabs[1]._ejection._particleSystem",
				"._preset._prefabs.0._target",
				"._preset._prefabs.0._animator",
				"._preset._prefabs.0._preset=._preset",
			};
		}

		// The slimed beetle: it walks the ground, a damager; its squash trigger above it, met by the car coming down on it,
		// performs it.
		private static string[] BeetleSlimeFields()
		{
			return Supplies.Join(new[]
			{
				"._animator",
				"._body",
				"._preset",
				"._damager=.BoxCollider2D",
				"._squashTrigger.transform.localPosition#0,0.8,0",
				"._squashParticles",
				"._squashAudio",
				"._bumperHitAudio",
			}, Supplies.MountainTrigger("._squashTrigger", "_trigger"));
		}

		// The guano: two bats hanging above the track, frightened by the horn or the car; the indicator fills as the car
		// meets its trigger.
		private static string[] GuanoFields()
		{
			return Supplies.Join(new[]
			{
				"._batsPositionHolders[2]",
				"._batsPositionHolders.0.localPosition#0,3,0",
				"._batsPositionHolders.1.localPosition#1,3,0",
				"._bats[2]._animator",
				"._bats.0._preset=._preset",
				"._bats.1._preset=._preset",
				"._preset._batsCountRange.min#2",
				"._preset._batsCountRange.max#2",
				"._indicator._preset=._preset",
				"._indicator._guanoSprite",
				"._indicator._backgroundRing",
				"._indicator._indicatorRing",
				"._indicator._collectTransform",
				"._indicator._completeParticles",
				"._indicator._fillAudio",
				"._indicator._completeAudio",
				"._indicator._collectAudio",
				"._frightAudio",
				"._achievement",
			}, Supplies.MountainTrigger("._indicator", "_trigger"));
		}

		// The flying bush: a bush flying its path above the track (two paths of three points), its chop trigger on the bush, cut
		// by the scissors.
		private static string[] FlyingBushFields(string obstacle)
		{
			string[] entries =
			{
				"._balls[2]",
				"._sticks[2]",
				"._bird",
				"._body",
				"._splashParticles",
				"._chopTrigger+CircleCollider2D@" + obstacle + "._body",
				"._chopTrigger.CircleCollider2D.isTrigger#True",
				"._chopTrigger.CircleCollider2D.radius#1",
				"._chopTrigger.gameObject.tag#QuestObstacle",
				"._chopTrigger._owner=" + obstacle,
				"._audio._source",
				"._audio._container",
				"._preset._pathPrefabs[2]",
				"._preset._speed#1",
				"._preset._birdSpeed#2",
				"._preset._birdCurve",
			};
			entries = Supplies.Under(obstacle, entries);
			for (int i = 0; i < 2; i++)
			{
				string path = obstacle + "._preset._pathPrefabs." + i;
				for (int p = 0; p < 3; p++)
				{
					string point = "/BushPoint" + i + p + ":Transform";
					entries = Supplies.With(entries, point + "@" + path, point + ".localPosition#" + p + "," + (p % 2) + ",0@" + path);
				}
			}
			return entries;
		}

		// The black slime: an oil puddle on its own flat stretch, slowing the car down; its bubble and two oil flops.
		private static string[] BlackSlimeFields()
		{
			return Supplies.Join(new[]
			{
				"._segmentGenerator._path[1]",
				"._segmentGenerator._path.0.p1#1,0",
				"._segmentGenerator._path.0.p2#2,0",
				// The car slows down over the puddle slowly enough to cross it (stuck in it, the damager beneath meets it).
				"._preset._slowDownDuration#4",
				"._damager.gameObject.tag#Damager",
				"._triggerCollider=.BoxCollider2D",
				// The puddle's surface, level with the ground, solid for an invulnerable car.
				"._surfaceCollider:BoxCollider2D.transform.localPosition#1,-0.5,0",
				"._oilFlopCount#2",
				"._oilFlopPrefab._animator._spriteContainer._sprites[2]",
				"._oilFlopPrefab._animator._renderer",
				"._oilFlopRoot",
				"._oilFlopLeftPoint",
				"._oilFlopRightPoint.localPosition#2,0,0",
				"._bubble._animator",
				"._pipe",
			}, Supplies.MountainTrigger("._damager", "_collider"), Supplies.MountainTrigger("._vehicleTrigger", "_collider"),
				Supplies.MountainTrigger("._bubble", "_collider"));
		}

		// The flower totem: the mountains' totem (four parts, the first the flower part, its three bud placeholders one of each
		// kind); with a bud queued (the flowers the side quest) the flower part always stands at the bottom of the stack
		// (placeholders). The scene's bud manager: a bud of each kind, each a trigger the car's collectable taker picks
		// ahead of the part it sits on (its radius a placeholder), each a step of the quest.
		private static string[] FlowerTotemFields(string obstacle)
		{
			string part = obstacle + "._parts.0";
			string[] entries = Supplies.Under(obstacle,
				"._flowerPart=._parts.0",
				"._preset.flowerPartProbability.min#1",
				"._preset.flowerPartProbability.max#1");
			entries = Supplies.With(entries, "/FlowerBuds:FlowerBudsManager", "/FlowerBuds._configs._list[3]");
			string[] kinds = { "Pipe", "Goat", "Rock" };
			for (int i = 0; i < kinds.Length; i++)
			{
				string placeholder = "/Bud" + kinds[i] + ":FlowerBudPlaceholder";
				string bud = "/FlowerBuds._configs._list." + i + "._flowerBud";
				entries = Supplies.With(entries,
					placeholder + "@" + part,
					placeholder + "._type#" + kinds[i] + "@" + part,
					placeholder + ".transform.localPosition#0,0.5,0@" + part,
					bud + "+CircleCollider2D@/Prefabs:Transform",
					bud + "._type#" + kinds[i],
					bud + "._trigger=" + bud + ".CircleCollider2D",
					bud + ".CircleCollider2D.isTrigger#True",
					bud + ".CircleCollider2D.radius#1",
					bud + "._preset.followApproachDuration#0.5",
					bud + "._preset.followPinnedDuration#2",
					bud + "._preset.followLeaveDuration#0.5",
					bud + "._animator");
			}
			return entries;
		}

		// The salt: a detonator the car presses, blowing up a salt pile (of two, on the race's salt piles layer) whose pieces fly to
		// the car, each a step.
		private static string[] SaltFields()
		{
			string[] entries =
			{
				"._handle",
				"._pressedHandlePoint.localPosition#0,-0.2,0",
				"._preset._pilePieceSprites[1]",
				// Pressed by a car driving on (not rising); the pieces fly at once and to the car at 5 a second.
				"._preset._pressVerticalVelThreshold#0.5",
				"._preset._collectablesData._explode.moveSpeed#1",
				"._preset._collectablesData._collect.speed#5",
				"._preset._collectablesData._collect.collectThreshold#0.2",
				"._preset._pilesPrefabs[2]",
			};
			for (int i = 0; i < 2; i++)
			{
				string pile = "._preset._pilesPrefabs." + i;
				entries = Supplies.With(entries,
					pile + "._preset=._preset",
					pile + "._recyclerSlave+BoxCollider2D",
					pile + "._recyclerSlave.BoxCollider2D.isTrigger#True",
					pile + "._sectors[1]",
					pile + "._sectors.0.wire",
					pile + "._sectors.0.dynamite",
					pile + "._sectors.0.pieces[1]",
					pile + "._sectors.0.particles[1]",
					pile + "._sectors.0.collectables[1]+SpriteRenderer",
					pile + "._sectors.0.collectables.0._collectAudio._source",
					pile + "._sectors.0.explodeAudio._source");
			}
			return Supplies.Join(entries, Supplies.MountainTrigger("._trigger", "_trigger"));
		}
	}
}
