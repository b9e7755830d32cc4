using System.Collections.Generic;
using SC.Math;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	/// <summary>The stone temple's maze (MazeGenerator) at the size and settings STRE_MazeController uses by default.</summary>
	[Collection("Engine")]
	public class EventMazeTests : SaveFolderTest
	{
		// 7 by 7 cells, 4 tiles each, plus 1: 29 by 29 tiles; link factor 20; four rooms up to 3 by 3; impacts 1 and 1; Frank 8 away.
		private static readonly Vector2i kSize = new Vector2i(29, 29);

		// The smallest maze (2 by 2 cells, one 1 by 1 room, Frank 1 away) for seed 7: its equal-weight neighbours are
		// each looked at once, so the search for Frank's place ends.
		[Fact]
		public void TheSearchForFranksPlaceEndsInTheSmallestMaze()
		{
			Random.InitState(7);
			MazeGenerator generator = new MazeGenerator();
			generator.Generate(new Vector2i(9, 9), 20, 1, new Vector2i(1, 1), 1f, 1f);
			Assert.True(System.Threading.Tasks.Task.Run(() => generator.FindFranksComfyPlace(1)).Wait(10000));
		}

		// The exit the maze reports is the Exit tile it wrote.
		[Fact]
		public void TheReportedExitIsTheExitTile()
		{
			Random.InitState(3);
			MazeGenerator generator = new MazeGenerator();
			generator.Generate(kSize, 20, 4, new Vector2i(3, 3), 1f, 1f);
			MazeGenerator.IMaze maze = generator.GetMaze();
			Assert.Equal(MazeGenerator.TileType.Exit, maze.Tiles[maze.Exit.x, maze.Exit.y]);
		}

		// With impacts summing below 1 (the controller allows 0 to 1 each), Frank is still placed on walkable ground.
		[Fact]
		public void SmallImpactsStillPlaceFrankOffTheWalls()
		{
			Random.InitState(3);
			MazeGenerator generator = new MazeGenerator();
			generator.Generate(kSize, 20, 4, new Vector2i(3, 3), 0.25f, 0.25f);
			generator.FindFranksComfyPlace(2);
			MazeGenerator.IMaze maze = generator.GetMaze();
			Assert.NotEqual(MazeGenerator.TileType.Wall, maze.Tiles[maze.Frank.x, maze.Frank.y]);
		}

		// Whatever the seed: the outer ring is wall but for an entrance on the left edge and an exit on the right (rows
		// mirrored), every walkable tile is reached from the maze's far point (none keeps int.MaxValue), room triggers lie
		// on floor, and Frank sits on reachable floor under a wall, more than 8 steps of weight below the maximum.
		[Fact]
		public void EveryGeneratedMazeIsClosedSolvableAndPlacesFrankInTheShade()
		{
			for (int seed = 1; seed <= 25; seed++)
			{
				Random.InitState(seed);
				MazeGenerator generator = new MazeGenerator();
				generator.Generate(kSize, 20, 4, new Vector2i(3, 3), 1f, 1f);
				generator.FindFranksComfyPlace(8);
				MazeGenerator.IMaze maze = generator.GetMaze();
				MazeGenerator.TileType[,] tiles = maze.Tiles;

				int entranceRow = maze.Entrance.y;
				Assert.Equal(0, maze.Entrance.x);
				Assert.Equal(MazeGenerator.TileType.Entrance, tiles[0, entranceRow]);
				Assert.Equal(MazeGenerator.TileType.Exit, tiles[kSize.x - 1, kSize.y - entranceRow - 1]);
				for (int i = 0; i < kSize.x; i++)
				{
					Assert.Equal(MazeGenerator.TileType.Wall, tiles[i, 0]);
					Assert.Equal(MazeGenerator.TileType.Wall, tiles[i, kSize.y - 1]);
					if (i != entranceRow)
					{
						Assert.Equal(MazeGenerator.TileType.Wall, tiles[0, i]);
					}
					if (i != kSize.y - entranceRow - 1)
					{
						Assert.Equal(MazeGenerator.TileType.Wall, tiles[kSize.x - 1, i]);
					}
				}

				float[,] distances = maze.DistanceMap.Map;
				for (int x = 0; x < kSize.x; x++)
				{
					for (int y = 0; y < kSize.y; y++)
					{
						bool wall = tiles[x, y] == MazeGenerator.TileType.Wall;
						Assert.True(wall ? distances[x, y] == -1f : distances[x, y] < int.MaxValue, "seed " + seed + " tile " + x + "," + y);
					}
				}

				foreach (Vector2i trigger in maze.Triggers)
				{
					Assert.Equal(MazeGenerator.TileType.Floor, tiles[trigger.x, trigger.y]);
				}

				Vector2i frank = maze.Frank;
				Assert.NotEqual(MazeGenerator.TileType.Wall, tiles[frank.x, frank.y]);
				Assert.Equal(MazeGenerator.TileType.Wall, tiles[frank.x, frank.y + 1]);
				Assert.True(maze.WeightMap.MaxWeight - maze.WeightMap.Map[frank.x, frank.y] > 8f);
			}
		}
	}
}
