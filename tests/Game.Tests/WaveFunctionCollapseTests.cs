/*
 * Builds small module sets in code, runs the wave function collapse Builder over a grid and reads
 * the result back from the tiles it leaves under a root transform. Data turns per-module lists of
 * allowed right and upper neighbours into a ModuleData whose sprite indexes name the modules. One
 * test checks a 6 by 5 build against those lists; the other expects unsatisfiable rules to fail
 * with no tiles.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using SC.Math;
	using UnityEngine;
	using WaveFunctionCollapse;

	[Collection("Engine")]
	public class WaveFunctionCollapseTests
	{
		/// <summary>
		/// One 1x1 sprite per module; right[m] and top[m] list the modules allowed right of and above
		/// m, mirrored into the left and bottom lists.
		/// </summary>
		private static ModuleData Data(int[][] right, int[][] top, NeighbourType[][] limits)
		{
			// One Neighbour per module; top must match right's length and every listed index must
			// be below it.
			var neighbours = right.Select(r => new Neighbour()).ToArray();
			for (int m = 0; m < right.Length; m++)
			{
				foreach (int n in right[m])
				{
					// Each pair is stored from both sides: if 1 may sit right of 0, 0 is recorded
					// as allowed left of 1.
					neighbours[m].Add(NeighbourType.Right, n);
					neighbours[n].Add(NeighbourType.Left, m);
				}
				foreach (int n in top[m])
				{
					neighbours[m].Add(NeighbourType.Top, n);
					neighbours[n].Add(NeighbourType.Bottom, m);
				}
			}
			var data = ScriptableObject.CreateInstance<ModuleData>();
			data.Set(neighbours);
			// A sprite's index in the sheet equals its module's number, which is how the test maps
			// tiles back to modules.
			var sprites = right.Select(r => Sprite.Create(null, new Rect(0f, 0f, 100f, 100f), Vector2.zero)).ToArray();
			data.SetSpriteSheets(new[] { new SpriteSheet(sprites, 1f) });
			data.SetLimitations(limits.Select(l => new Limitations(l)).ToArray());
			data.SetProbabilities(right.Select(r => 1f).ToArray());
			return data;
		}

		[Fact]
		public void BuiltGridOnlyJoinsCompatibleModules()
		{
			// 0 and 2 never touch; 1 fits everything; 2 is barred from the bottom row.
			int[][] allowed = { new[] { 0, 1 }, new[] { 0, 1, 2 }, new[] { 1, 2 } };
			var none = new NeighbourType[0];
			for (int round = 0; round < 5; round++)
			{
				EngineLoop.Reset();
				var data = Data(allowed, allowed, new[] { none, none, new[] { NeighbourType.Bottom } });
				var root = new GameObject("grid").transform;
				var builder = new Builder(root, data, new Vector2i(6, 5));
				builder.Build();

				Assert.Equal(Builder.State.Complete, builder.state);
				Assert.Equal(30, root.childCount);
				var grid = new int[6, 5];
				for (int i = 0; i < root.childCount; i++)
				{
					Transform tile = root.GetChild(i);
					// The tile's local position, scaled and rounded, gives its grid column and
					// row.
					Vector2 place = tile.localPosition / 0.999f;
					Sprite sprite = tile.GetComponent<SpriteRenderer>().sprite;
					grid[Mathf.RoundToInt(place.x), Mathf.RoundToInt(place.y)] = System.Array.IndexOf(data.spriteSheets[0].sprites, sprite);
				}
				for (int x = 0; x < 6; x++)
				{
					Assert.NotEqual(2, grid[x, 0]);
					for (int y = 0; y < 5; y++)
					{
						// Only right and upper neighbours are checked; with these symmetric lists
						// that covers every adjacent pair. A 2 at (3,1) needs a 1 or 2 at both
						// (4,1) and (3,2).
						if (x < 5) Assert.Contains(grid[x + 1, y], allowed[grid[x, y]]);
						if (y < 4) Assert.Contains(grid[x, y + 1], allowed[grid[x, y]]);
					}
				}
			}
		}

		[Fact]
		public void ContradictionFailsTheBuildWithoutTiles()
		{
			EngineLoop.Reset();
			// 0 needs 1 on its right and 1 takes nothing on its right, so the middle slot of three
			// is left empty.
			var none = new NeighbourType[0];
			var data = Data(new[] { new[] { 1 }, new int[0] }, new[] { new int[0], new int[0] }, new[] { none, none });
			var root = new GameObject("grid").transform;
			var builder = new Builder(root, data, new Vector2i(3, 1));
			builder.Build();
			// A failed build leaves the root with no tiles.
			Assert.Equal((Builder.State.Failed, 0), (builder.state, root.childCount));
		}
	}
}
