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

		// Loading STE from the start builds STRE_Manager, whose start generates the maze: STRE_MazeController instantiates
		// one tile prefab per maze tile into the scene at its grid place (a wall under a wall takes the full-wall prefab),
		// a floor button on every trigger tile, the sun rays and dark voids at entrance and exit, and moves Frank onto
		// his tile; the hero waits one tile left of the entrance and the music player sits on the farthest tile. Walking
		// 8 or more steps nearer the exit, the stone head speaks a tip of the close range the new distance falls in.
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
				Assert.Equal(new Vector2i(29, 29), maze.Size);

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
					bool wallAbove = pos.y + 1 < 29 && maze.Tiles[pos.x, pos.y + 1] == MazeGenerator.TileType.Wall;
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
				Assert.Equal(29 * 29, tiles);
				Assert.Equal(maze.Triggers.Count, buttons);
				Assert.Equal(2, mazeController.GetComponentsInChildren<STRE_SunRaysController>().Length);
				Assert.Equal(2, mazeController.GetComponentsInChildren<STRE_DarkVoidController>().Length);
				Assert.Equal(new Vector3((maze.Entrance.x - 1) * 0.2f, maze.Entrance.y * 0.2f, 0f), manager.insideChu.chuTransform.localPosition);
				Vector2i far = maze.WeightMap.MaxWeightCoord;
				STRE_MusicPlayerController music = (STRE_MusicPlayerController)EventScenes.Get(manager, "_musicPlayerController");
				Assert.Equal(new Vector3(far.x * 0.2f, far.y * 0.2f, 0f), music.transform.localPosition);

				// The hero steps onto a tile of the middle third of the entrance's distance, at least 8 steps nearer.
				STRE_StoneHeadController head = (STRE_StoneHeadController)EventScenes.Get(manager, "_insideStoneHead");
				STE_DialogueContainer[] close = (STE_DialogueContainer[])EventScenes.Get(head, "_stoneHeadTipsClose");
				float[,] distances = maze.DistanceMap.Map;
				float entrance = distances[maze.Entrance.x, maze.Entrance.y];
				int width = Mathf.CeilToInt(entrance / 3f);
				Vector2i middle = Find(distances, d => d >= width && d < 2 * width && entrance - d >= 8f);
				int passed = head.passedTilesCount;
				manager.insideChu.SetPosition(new Vector3(middle.x * 0.2f, middle.y * 0.2f, 0f));
				EventScenes.Frames(1);
				Assert.Equal(new[] { -1, 0, -1 }, Array.ConvertAll(close, c => (int)EventScenes.Get(c, "_lastIndex")));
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
	}
}
