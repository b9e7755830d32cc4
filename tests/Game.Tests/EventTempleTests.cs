using System;
using System.IO;
using SC.Math;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	/// <summary>The stone temple challenge (STE, STRE_Manager) from the start: the maze built into the scene and the stone head's tips.</summary>
	[Collection("Engine")]
	public class EventTempleTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// STRE_Helper.tileSize: a maze tile is 0.2 by 0.2.
		private const float kTile = 0.2f;

		// Loading STE from the start builds STRE_Manager, whose start generates the maze: STRE_MazeController instantiates
		// one tile prefab per maze tile into the scene at its grid place (a wall under a wall takes the full-wall prefab),
		// a floor button on every trigger tile, the sun rays and dark voids at entrance and exit, and moves Frank onto
		// his tile; the hero waits one tile left of the entrance and the music player sits on the farthest tile. Walking
		// 2 or more steps (the start's count) nearer the exit, the stone head speaks a tip of a close range.
		[Fact]
		public void TheTempleBuildsItsMazeAndTheStoneHeadTipsTheApproachingHero()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				EventScenes.Boot();
				SceneLoadManager.I.LoadScene(SceneName.STE);
				Assert.True(EngineLoop.RunUntil(() => STRE_Manager.I != null, kDeltaTime, 10));
				EventScenes.Frames(2);
				STRE_Manager manager = STRE_Manager.I;
				STRE_MazeController mazeController = (STRE_MazeController)EventScenes.Get(manager, "_mazeController");
				MazeGenerator.IMaze maze = mazeController.GetMaze();
				// The start's maze: 4 by 4 cells, 4 tiles each, plus 1.
				Assert.Equal(new Vector2i(17, 17), maze.Size);

				int tiles = 0;
				int buttons = 0;
				foreach (Transform child in mazeController.transform)
				{
					STRE_TileController tile = child.GetComponent<STRE_TileController>();
					if (tile == null)
					{
						continue;
					}
					tiles++;
					Vector2i pos = new Vector2i(Mathf.RoundToInt(child.localPosition.x / 0.1999f), Mathf.RoundToInt(child.localPosition.y / 0.1999f));
					Assert.Equal(maze.Tiles[pos.x, pos.y], tile.type);
					bool wall = tile.type == MazeGenerator.TileType.Wall;
					bool wallAbove = pos.y + 1 < 17 && maze.Tiles[pos.x, pos.y + 1] == MazeGenerator.TileType.Wall;
					Assert.Equal(wall && !wallAbove, child.GetComponent<STRE_WallTileHelper>() != null);
					Assert.Equal(wall && wallAbove, child.GetComponent<STRE_WallFullTileHelper>() != null);
					Assert.Equal(!wall, child.GetComponent<STRE_FloorTileHelper>() != null);
					bool button = tile.tile.GetComponentInChildren<STRE_MazeTrigger>() != null;
					Assert.Equal(maze.Triggers.Contains(pos), button);
					buttons += button ? 1 : 0;
					if (maze.Frank == pos)
					{
						Assert.Same(tile.tile, ((GameObject)EventScenes.Get(mazeController, "frank")).transform.parent);
					}
				}
				Assert.Equal(17 * 17, tiles);
				Assert.Equal(maze.Triggers.Count, buttons);
				Assert.Equal(2, mazeController.GetComponentsInChildren<STRE_SunRaysController>().Length);
				Assert.Equal(2, mazeController.GetComponentsInChildren<STRE_DarkVoidController>().Length);
				Assert.Equal(new Vector3((maze.Entrance.x - 1) * 0.2f, maze.Entrance.y * 0.2f, 0f), manager.insideChu.chuTransform.localPosition);
				Vector2i far = maze.WeightMap.MaxWeightCoord;
				STRE_MusicPlayerController music = (STRE_MusicPlayerController)EventScenes.Get(manager, "_musicPlayerController");
				Assert.Equal(new Vector3(far.x * 0.2f, far.y * 0.2f, 0f), music.transform.localPosition);

				// The hero steps onto a tile at least 2 steps (the start's stone head's count) nearer than the entrance: a tip of
				// one of the close ranges.
				STRE_StoneHeadController head = (STRE_StoneHeadController)EventScenes.Get(manager, "_insideStoneHead");
				STE_DialogueContainer[] close = (STE_DialogueContainer[])EventScenes.Get(head, "_stoneHeadTipsClose");
				float[,] distances = maze.DistanceMap.Map;
				// Nearer than where the head last read the hero (the entrance, or the floor tile left of it), not the exit (0).
				float entrance = (float)EventScenes.Get(head, "lastTipDistance");
				Vector2i nearer = Find(distances, d => d > 0f && entrance - d >= 2f);
				int passed = head.passedTilesCount;
				manager.insideChu.SetPosition(new Vector3(nearer.x * 0.2f, nearer.y * 0.2f, 0f));
				EventScenes.Frames(1);
				int[] spoken = Array.ConvertAll(close, c => (int)EventScenes.Get(c, "_lastIndex"));
				Assert.Single(Array.FindAll(spoken, i => i == 0));
				Assert.Equal(2, Array.FindAll(spoken, i => i == -1).Length);
				Assert.True(manager.dialogueSystem.GetComponentInChildren<BaseDialoguePlayer>().isPlaying);
				Assert.Equal(passed + 1, head.passedTilesCount);
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}

		private static Vector2i Find(float[,] distances, Predicate<float> match)
		{
			for (int x = 0; x < distances.GetLength(0); x++)
			{
				for (int y = 0; y < distances.GetLength(1); y++)
				{
					if (match(distances[x, y]))
					{
						return new Vector2i(x, y);
					}
				}
			}
			throw new InvalidOperationException("no such tile");
		}

		// STR's gate leads on to STE (ByGate). The entering dialogue hands Chu to the player, who walks the maze
		// with typed moves (a move line steps Chu while it is held). Walked back out at the entrance first, the dark void
		// asks to leave; "Right" and "Use" (No) keep Chu in; a wall walked into stops it. Walked to the music player, Chu
		// grabs it, walks back out through the dark void, and outside the win dialogue stores the challenge, presents the
		// walkman art and flies the bird onto the stone head; its song's poop angers the head, whose anger ends the scene into
		// STL, which plays its fox unlock; the slot saved.
		[Fact]
		public void TheMazeIsWalkedFromTheRaceToTheMusicPlayerAndOutWithTypedMoves()
		{
			// The maze is drawn at random: one seed, so that each run walks the same one (a short walk: 14 tiles each way).
			Random.InitState(2);
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				STRE_Manager manager = EventScenes.ByGate<STRE_Manager>(typed, BiomeName.Steppe, SceneName.STR, SceneName.STE,
					QuestName.ST_Billboards, QuestName.ST_Dew, QuestName.ST_Hat);
				Assert.True(EngineLoop.RunUntil(() => (bool)EventScenes.Get(manager, "_isPlayerControllable"), kDeltaTime, 60 * 20));
				MazeGenerator.IMaze maze = ((STRE_MazeController)EventScenes.Get(manager, "_mazeController")).GetMaze();
				Transform chu = manager.insideChu.chuTransform;

				// Out at the entrance first: asked to leave, Chu stays.
				for (int i = 0; i < 100 && !(PopupWindow.I != null && (bool)EventScenes.Get(PopupWindow.I, "_isOpened")); i++)
				{
					EventScenes.Press(typed, "Left");
				}
				Assert.True((bool)EventScenes.Get(PopupWindow.I, "_isOpened"));
				EventScenes.Press(typed, "Right", "Use");
				Assert.False((bool)EventScenes.Get(PopupWindow.I, "_isOpened"));
				Assert.Equal(REV_ChallengeState.Play, manager.challengeState);

				// A wall walked into (the outer ring's, above the entrance) keeps Chu on its tile (once the void's push is over).
				EventScenes.Frames(60);
				Walk(typed, chu, maze, maze.Entrance);
				for (int i = 0; i < 12; i++)
				{
					EventScenes.Press(typed, "Up");
				}
				Assert.Equal(maze.Entrance, Tile(chu));
				Walk(typed, chu, maze, maze.WeightMap.MaxWeightCoord);
				Assert.True(manager.insideChu.isMusicPlayerGrabbed);
				Assert.True(manager.isChallengeWon);
				Walk(typed, chu, maze, maze.Entrance);
				for (int i = 0; i < 100 && (bool)EventScenes.Get(manager, "_isPlayerControllable"); i++)
				{
					EventScenes.Press(typed, "Left");
				}
				Assert.True(EngineLoop.RunUntil(() => SaveManager.I.activeSlot.persistentBiomeData.st.challenge.isComplete, kDeltaTime, 60 * 30));
				Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "STL", kDeltaTime, 60 * 30));
				Assert.True(ItemManager.I.IsArtUnlocked(ArtName.Walkman));

				// STL plays its fox unlock: the tow ends, the fox wakes and its talk opens the choice popup, whose yes
				// (`Click YesButton`) trades the walkman for the fox; the landing's world opens. Clicked before the fox asks,
				// the closed popup takes nothing.
				bool asked = false;
				Action<bool> onPopup = open => asked |= open;
				BaseChoicePopup.onStateChanged += onPopup;
				try
				{
					EventScenes.Press(typed, "Click YesButton");
					Assert.True(EngineLoop.RunUntil(() => asked, kDeltaTime, 60 * 20));
				}
				finally
				{
					BaseChoicePopup.onStateChanged -= onPopup;
				}
				typed.Type("Click YesButton");
				Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<DALRITRO.Landings.LND_WorldZone>().isUnlocked, kDeltaTime, 60 * 20));
				EventScenes.AssertSaved(() => PetManager.I.IsAvailable(PetName.Fox) && !ItemManager.I.IsArtUnlocked(ArtName.Walkman)
					&& TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.ST_Photo_Event) == TravelBook.ContentState.Unlocked);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// STR's gate leads on to STE; Chu walked back out at the entrance, "Use" says yes to leaving: outside, the fail line
		// ends the scene into STL, the challenge stored done, no walkman art. On seed 14 a big goat flies its salto before the
		// walking Chu: landed, its body no longer stops him. On seed 13 a 2 by 2 maze ties every tile's weight, laying the music
		// player on the entrance (won as Chu steps in); the start's bigger maze keeps it off.
		[Theory]
		[InlineData(1)]
		[InlineData(13)]
		[InlineData(14)]
		public void LeavingTheMazeFailsTheChallengeIntoTheLanding(int seed)
		{
			// The race's obstacles and the maze are drawn at random: the maze walk's seed, whose race leads into STE.
			Random.InitState(seed);
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				STRE_Manager manager = EventScenes.ByGate<STRE_Manager>(typed, BiomeName.Steppe, SceneName.STR, SceneName.STE,
					QuestName.ST_Billboards, QuestName.ST_Dew, QuestName.ST_Hat);
				Assert.True(EngineLoop.RunUntil(() => (bool)EventScenes.Get(manager, "_isPlayerControllable"), kDeltaTime, 60 * 20));
				for (int i = 0; i < 100 && !(PopupWindow.I != null && (bool)EventScenes.Get(PopupWindow.I, "_isOpened")); i++)
				{
					EventScenes.Press(typed, "Left");
				}
				EventScenes.Press(typed, "Use");
				Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "STL", kDeltaTime, 60 * 60));
				Assert.Equal(REV_ChallengeState.Left, manager.challengeState);
				EventScenes.AssertSaved(() => SaveManager.I.activeSlot.persistentBiomeData.st.challenge.isComplete && !ItemManager.I.IsArtUnlocked(ArtName.Walkman));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// Chu walked tile by tile along the shortest way through the maze's floor to the tile, each typed move toward the
		// next tile's centre.
		private static void Walk(TypedLines typed, Transform chu, MazeGenerator.IMaze maze, Vector2i to)
		{
			foreach (Vector2i tile in Path(maze, Tile(chu), to))
			{
				Vector2 target = new Vector2(tile.x * kTile, tile.y * kTile);
				for (int n = 0; n < 200; n++)
				{
					Vector2 d = target - (Vector2)chu.localPosition;
					if (Mathf.Abs(d.x) < 0.02f && Mathf.Abs(d.y) < 0.02f)
					{
						break;
					}
					typed.Type(Mathf.Abs(d.x) > Mathf.Abs(d.y) ? (d.x > 0f ? "Right" : "Left") : (d.y > 0f ? "Up" : "Down"));
					EventScenes.Frames(2);
				}
			}
		}

		private static Vector2i Tile(Transform chu)
		{
			return new Vector2i(Mathf.RoundToInt(chu.localPosition.x / kTile), Mathf.RoundToInt(chu.localPosition.y / kTile));
		}

		private static System.Collections.Generic.List<Vector2i> Path(MazeGenerator.IMaze maze, Vector2i from, Vector2i to)
		{
			System.Collections.Generic.Dictionary<Vector2i, Vector2i> came = new System.Collections.Generic.Dictionary<Vector2i, Vector2i>();
			System.Collections.Generic.Queue<Vector2i> open = new System.Collections.Generic.Queue<Vector2i>();
			open.Enqueue(from);
			came[from] = from;
			Vector2i[] steps = { new Vector2i(1, 0), new Vector2i(-1, 0), new Vector2i(0, 1), new Vector2i(0, -1) };
			while (open.Count > 0 && !came.ContainsKey(to))
			{
				Vector2i at = open.Dequeue();
				foreach (Vector2i step in steps)
				{
					Vector2i next = new Vector2i(at.x + step.x, at.y + step.y);
					if (next.x >= 0 && next.y >= 0 && next.x < maze.Size.x && next.y < maze.Size.y
						&& maze.Tiles[next.x, next.y] != MazeGenerator.TileType.Wall && !came.ContainsKey(next))
					{
						came[next] = at;
						open.Enqueue(next);
					}
				}
			}
			System.Collections.Generic.List<Vector2i> path = new System.Collections.Generic.List<Vector2i>();
			for (Vector2i at = to; at.x != from.x || at.y != from.y; at = came[at])
			{
				path.Insert(0, at);
			}
			return path;
		}
	}
}
