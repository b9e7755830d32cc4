/*
 * Builds a grid maze and the distance data used to place things in it. Generate fills the grid
 * with walls and carves corridors with a randomized recursive walk that moves two cells per step
 * and sometimes re-enters open floor to form loops. It then stamps random rooms whose centres
 * become triggers, and opens an entrance on the left edge and an exit on the right edge at the
 * mirrored row. Last, it blends breadth-first distances from the entrance and the exit, and
 * measures plain distances from the blend's highest cell. Every helper works on the shared maze
 * field, so Generate must run before GetMaze or FindFranksComfyPlace.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SC.Math;

[System.Serializable]
public class MazeGenerator
{
    public enum TileType
    {
        Floor,
        Wall,
        Entrance,
        Exit
    }

    /// <summary>
    /// Read-only view of a per-cell float grid indexed [x, y], with its extreme values and the
    /// cells where they were found.
    /// </summary>
    public interface IWeightMap
    {
        float[,] Map { get; }
        float MaxWeight { get; }
        float MinWeight { get; }
        Vector2i MaxWeightCoord { get; }
        Vector2i MinWeightCoord { get; }
    }

    public interface IMaze
    {
        Vector2i Size { get; }
        TileType[,] Tiles { get; }
        IWeightMap WeightMap { get; }
        IWeightMap DistanceMap { get; }
        Vector2i Entrance { get; }
        Vector2i Exit { get; }
        Vector2i Frank { get; }
        HashSet<Vector2i> Triggers { get; }
    }

    enum Dir
	{
        Up,
        Right,
        Down,
        Left
	}

    [System.Serializable]
    class WeightMap : IWeightMap
	{
        /// <summary>
        /// Max and min start at the opposite integer extremes so the first value compared replaces
        /// them.
        /// </summary>
        public WeightMap(Vector2i size)
		{
            MaxWeight = int.MinValue;
            MinWeight = int.MaxValue;
            MaxWeightCoord = Vector2i.zero;
            MinWeightCoord = Vector2i.zero;
            Map = new float[size.x, size.y];
		}

        public float[,] Map { get; set; }
        public float MaxWeight { get; set; }
        public float MinWeight { get; set; }
        public Vector2i MaxWeightCoord { get; set; }
        public Vector2i MinWeightCoord { get; set; }
	}

    [System.Serializable]
    class Maze : IMaze
	{
        public Vector2i size;
        public Vector2i entrance;
        public Vector2i exit;
        public Vector2i frank;
        public HashSet<Vector2i> triggers = new HashSet<Vector2i>();
        public WeightMap weightMap;
        public WeightMap distanceMap;

        /// <summary>
        /// Entrance and exit hold (-1, -1) until AddHorizontalEntranceAndExit sets them;
        /// distanceMap stays null until Generate assigns it.
        /// </summary>
        public Maze(Vector2i size)
		{
            this.size = size;
            Tiles = new TileType[size.x, size.y];
            weightMap = new WeightMap(size);
            entrance = -Vector2i.one;
			exit = -Vector2i.one;
		}

        public Vector2i Size
        {
            get { return size; }
        }

        public TileType[,] Tiles { get; set; }

        public IWeightMap WeightMap
        {
            get { return weightMap; }
        }

        public IWeightMap DistanceMap
        {
            get { return distanceMap; }
        }

        public Vector2i Entrance
        {
            get { return entrance; }
        }

        public Vector2i Exit
        {
            get { return exit; }
        }

        public Vector2i Frank
        {
            get { return frank; }
        }

        public HashSet<Vector2i> Triggers
        {
            get { return triggers; }
        }
    }

    /// <summary>
    /// Counts Go calls across one Generate run; only Generate resets it.
    /// </summary>
    int iter;
    Maze maze;
    /// <summary>
    /// Stored for GetMutualWeightMap, which scales the entrance and exit distances by these.
    /// </summary>
    float entranceImpact;
    float exitImpact;

    public void Generate(Vector2i size, int linkFactor, int roomNum, Vector2i roomMaxSize, float entranceImpact, float exitImpact)
    {
        iter = 0;
        this.entranceImpact = entranceImpact;
        this.exitImpact = exitImpact;

        maze = new Maze(size);

        // Order matters: carving and rooms only turn walls into floor, the entrance and exit tiles
        // go in after them, and both weight maps come last because they read the finished tiles.
        FillWith(TileType.Wall);
        Go(size / 2, linkFactor);
        AddRooms(roomNum, roomMaxSize);
        AddEntranceAndExit();

        maze.weightMap = GetMutualWeightMap();
        maze.distanceMap = GetWeightMap(maze.weightMap.MaxWeightCoord);
    }

    public IMaze GetMaze()
    {
        return maze;
    }

    void FillWith(TileType type)
    {
        for (var x = 0; x < maze.size.x; x++)
        {
            for (var y = 0; y < maze.size.y; y++)
            {
                maze.Tiles[x, y] = type;
            }
        }
    }

    void Go(Vector2i pos, int linkFactor)
    {
        Go(pos.x, pos.y, linkFactor);
    }

    /// <summary>
    /// Each call floors (x, y), then tries the four directions in random order, flooring the cell
    /// between and the cell two away and recursing into the latter. A step into a cell that is
    /// already floor happens only when this call rolled link and linkAllowed is set; the child then
    /// gets linkAllowed false, so a cell reached by a linking step cannot itself link.
    /// </summary>
    void Go(int x, int y, int linkFactor, bool linkAllowed = true)
    {
        // iter is shared by the whole recursion, so once it passes 10000 every further call
        // returns at once; this also bounds walks that keep re-entering floor through links.
        if (iter++ > 10000)
        {
            return;
        }

        Dir[] dirs = GenerateRandomDirections();

        // The int overload of Random.Range excludes its upper bound, so with linkFactor 4 only a
        // roll of 0 out of 0..3 sets link.
        int rnd = Random.Range(0, linkFactor);
        bool link = (rnd == 0);

        TileType[,] tiles = maze.Tiles;
        tiles[x, y] = TileType.Floor;

        for (var i = 0; i < dirs.Length; i++)
        {
            var dir = dirs[i];

            switch (dir)
            {
                case Dir.Left:
                {
                    // Target cells must lie within 2..size-3 on each axis, leaving a wall border;
                    // with size.x 21 and a start at 10, carved columns run 2, 4, ... 18.
                    if (x - 2 <= 1)
                        continue;

                    if (tiles[x - 2, y] != TileType.Floor || link && linkAllowed)
                    {
                        tiles[x - 2, y] = TileType.Floor;
                        tiles[x - 1, y] = TileType.Floor;
                        Go(x - 2, y, linkFactor, !link);
                    }

                    break;
                }

                case Dir.Up:
                {
                    if (y + 2 >= maze.size.y - 2)
                        continue;

                    if (tiles[x, y + 2] != TileType.Floor || link && linkAllowed)
                    {
                        tiles[x, y + 2] = TileType.Floor;
                        tiles[x, y + 1] = TileType.Floor;
                        Go(x, y + 2, linkFactor, !link);
                    }

                    break;
                }

                case Dir.Right:
                {
                    if (x + 2 >= maze.size.x - 2)
                        continue;

                    if (tiles[x + 2, y] != TileType.Floor || link && linkAllowed)
                    {
                        tiles[x + 2, y] = TileType.Floor;
                        tiles[x + 1, y] = TileType.Floor;
                        Go(x + 2, y, linkFactor, !link);
                    }

                    break;
                }

                case Dir.Down:
                {
                    if (y - 2 <= 1)
                        continue;

                    if (tiles[x, y - 2] != TileType.Floor || link && linkAllowed)
                    {
                        tiles[x, y - 2] = TileType.Floor;
                        tiles[x, y - 1] = TileType.Floor;
                        Go(x, y - 2, linkFactor, !link);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Room sides run from 2 up to maxSize, since the int upper bound is exclusive, and the
    /// position range keeps at least two border cells on the low side and three on the high side.
    /// Rooms may overlap each other and the corridors.
    /// </summary>
    void AddRooms(int maxNum, Vector2i maxSize)
    {
        for (int i = 0; i < maxNum; i++)
        {
            Vector2i position, size;
            size.x = Mathf.Max(2, Random.Range(2, maxSize.x + 1));
            size.y = Mathf.Max(2, Random.Range(2, maxSize.y + 1));
            position.x = Random.Range(2, maze.size.x - size.x - 2);
            position.y = Random.Range(2, maze.size.y - size.y - 2);

            for (int x = position.x; x < position.x + size.x; x++)
            {
                for (int y = position.y; y < position.y + size.y; y++)
                {
                    maze.Tiles[x, y] = TileType.Floor;
                }
            }

            // The trigger is the room's centre cell, e.g. position (5, 7) with size (4, 2) gives
            // (7, 8); the set drops a repeated centre.
            maze.triggers.Add(position + size / 2);
        }
    }

    void AddEntranceAndExit()
    {
        AddHorizontalEntranceAndExit();
    }

    /// <summary>
    /// The entrance row is drawn from 2 to size.y - 3 and the exit row mirrors it as size.y - 1 -
    /// entrancePos, so with size.y 21 an entrance at row 5 pairs with an exit at row 15. The floor
    /// cells behind each opening reach columns 2 and size.x - 3, the outermost columns the carving
    /// can use.
    /// </summary>
    void AddHorizontalEntranceAndExit()
    {
        int entrancePos = Random.Range(2, maze.size.y - 2);
        maze.Tiles[0, entrancePos] = TileType.Entrance;
        maze.Tiles[1, entrancePos] = TileType.Floor;
        maze.Tiles[2, entrancePos] = TileType.Floor;

        maze.Tiles[maze.size.x - 1, maze.size.y - entrancePos - 1] = TileType.Exit;
        maze.Tiles[maze.size.x - 2, maze.size.y - entrancePos - 1] = TileType.Floor;
        maze.Tiles[maze.size.x - 3, maze.size.y - entrancePos - 1] = TileType.Floor;

        maze.entrance.Set(0, entrancePos);
        maze.exit.Set(maze.size.x - 1, maze.size.y - entrancePos - 1);
    }

    /// <summary>
    /// Same layout on the other axis: entrance in row 0 at a random column, exit in the last row at
    /// column size.x - 1 - entrancePos.
    /// </summary>
    void AddVerticalEntranceAndExit()
    {
        int entrancePos = Random.Range(2, maze.size.x - 2);
        maze.Tiles[entrancePos, 0] = TileType.Entrance;
        maze.Tiles[entrancePos, 1] = TileType.Floor;
        maze.Tiles[entrancePos, 2] = TileType.Floor;

        maze.Tiles[maze.size.x - entrancePos - 1, maze.size.y - 1] = TileType.Exit;
        maze.Tiles[maze.size.x - entrancePos - 1, maze.size.y - 2] = TileType.Floor;
        maze.Tiles[maze.size.x - entrancePos - 1, maze.size.y - 3] = TileType.Floor;

        maze.entrance.Set(entrancePos, 0);
        maze.exit.Set(maze.size.x - entrancePos - 1, maze.size.y - 1);
    }

    Dir[] GenerateRandomDirections()
    {
        // Shuffles the four directions by sorting them on a fresh random key each.
        return new Dir[] { Dir.Up, Dir.Right, Dir.Down, Dir.Left }.OrderBy(x => Random.value).ToArray();
    }

    /// <summary>
    /// Returns in-bounds four-neighbours whose weight is above wallWeight; with the -1 passed here,
    /// walls are left out while reached and unreached cells are kept.
    /// </summary>
    List<Vector2i> GetAdjacentTiles(WeightMap weightMap, Vector2i pos, int wallWeight)
    {
        var ret = new List<Vector2i>();
        int x = pos.x;
        int y = pos.y;
        int left = x - 1;
        int right = x + 1;
        int up = y + 1;
        int down = y - 1;

        if (left >= 0)
        {
            var coord = new Vector2i(left, y);
            if (weightMap.Map.GetValue(coord) > wallWeight)
               ret.Add(coord);
        }

        if (right < maze.size.x)
        {
            var coord = new Vector2i(right, y);
            if (weightMap.Map.GetValue(coord) > wallWeight)
                ret.Add(coord);
        }

        if (up < maze.size.y)
        {
            var coord = new Vector2i(x, up);
            if (weightMap.Map.GetValue(coord) > wallWeight)
                ret.Add(coord);
        }

        if (down >= 0)
        {
            var coord = new Vector2i(x, down);
            if (weightMap.Map.GetValue(coord) > wallWeight)
                ret.Add(coord);
        }

        return ret;
    }

    /// <summary>
    /// Breadth-first step count from start: walls get -1, other cells int.MaxValue as not yet
    /// reached, and a neighbour is queued only when the new count beats its stored one. Since every
    /// step costs 1, the first count a cell gets is already its shortest, so each open cell is
    /// queued once. Cells with no open path keep int.MaxValue; if start has no open neighbour,
    /// MaxWeight stays int.MinValue and MaxWeightCoord stays (0, 0).
    /// </summary>
    WeightMap GetWeightMap(Vector2i start)
    {
        var queue = new Queue<Vector2i>(maze.size.x * maze.size.y / 4);

        var weightMap = new WeightMap(maze.size);

        for (int x = 0; x < maze.size.x; x++)
        {
            for (int y = 0; y < maze.size.y; y++)
            {
                int weight = STRE_Helper.IsWall(maze.Tiles[x, y]) ? -1 : int.MaxValue;
                weightMap.Map[x, y] =  weight;
            }
        }

        weightMap.MinWeightCoord = start;
        weightMap.MinWeight = 0;
        weightMap.MaxWeight = int.MinValue;
        weightMap.Map.SetValue(0, start);
        queue.Enqueue(start);

        while (queue.Count > 0)
        {
            Vector2i coord = queue.Dequeue();
            float curWeight = weightMap.Map.GetValue(coord);

            foreach (var adjTileCoord in GetAdjacentTiles(weightMap, coord, -1))
            {
                float newWeight = curWeight + 1;
                float adjTileWeight = weightMap.Map.GetValue(adjTileCoord);
                if (newWeight < adjTileWeight)
                {
                    queue.Enqueue(adjTileCoord);
                    weightMap.Map.SetValue(newWeight, adjTileCoord);
                    if (newWeight > weightMap.MaxWeight)
					{
                        weightMap.MaxWeight = newWeight;
                        weightMap.MaxWeightCoord = adjTileCoord;
					}
                }
            }
        }

        return weightMap;
    }

    /// <summary>
    /// The entrance map is reused as the result and overwritten in place, so its extremes are reset
    /// before the blend.
    /// </summary>
    WeightMap GetMutualWeightMap()
    {
        WeightMap entranceWeightMap = GetWeightMap(maze.entrance);
        WeightMap exitWeightMap = GetWeightMap(maze.exit);
        entranceWeightMap.MaxWeight = int.MinValue;
        entranceWeightMap.MinWeight = int.MaxValue;

        for (int x = 0; x < maze.size.x; x++)
        {
            for (int y = 0; y < maze.size.y; y++)
            {
                // Walls keep -1, the wall weight the searches test against, whatever the impacts;
                // with 1 and 1, a cell 4 from the entrance and 6 from the exit scores 10.
                if (entranceWeightMap.Map[x, y] < 0) continue;
                entranceWeightMap.Map[x, y] *= entranceImpact;
                entranceWeightMap.Map[x, y] += exitWeightMap.Map[x, y] * exitImpact;
                var weight = entranceWeightMap.Map[x, y];

                if (weight > entranceWeightMap.MaxWeight)
                {
                    entranceWeightMap.MaxWeight = weight;
                    entranceWeightMap.MaxWeightCoord = new Vector2i(x, y);
                }

                // A cell whose blended weight is not above zero is never taken as the minimum.
                if (weight > 0 && weight < entranceWeightMap.MinWeight)
                {
                    entranceWeightMap.MinWeight = weight;
                    entranceWeightMap.MinWeightCoord = new Vector2i(x, y);
                }
            }
        }

        return entranceWeightMap;
    }

    /// <summary>
    /// Searches outward from the highest-weight cell through cells that are no heavier, each once, and picks
    /// the first neighbour that is more than frankComfyDist below the max and has a wall above it.
    /// If none qualifies, frank stays at its last value.
    /// </summary>
    public void FindFranksComfyPlace(int frankComfyDist)
	{
        Vector2i analyzedTile = maze.weightMap.MaxWeightCoord;

        // True when the cell one step along Vector2i.up is inside the grid and is a wall; only the
        // upper bound is checked.
        System.Func<Vector2i, bool> checkShadowness = (pos) =>
		{
            Vector2i upTile = pos + Vector2i.up;

            return upTile.y < maze.size.y && STRE_Helper.IsWall(maze.Tiles.GetValue(upTile));
		};

        var weightMap = maze.weightMap;
        var queue = new Queue<Vector2i>(maze.size.x * maze.size.y / 4);
        // The start cell is marked visited first so no neighbour can queue it again.
        var visited = new HashSet<Vector2i> { analyzedTile };
        queue.Enqueue(analyzedTile);

        while (queue.Count > 0)
        {
            Vector2i coord = queue.Dequeue();
            float curWeight = weightMap.Map.GetValue(coord);

            foreach (var adjTileCoord in GetAdjacentTiles(weightMap, coord, -1))
            {
                float adjWeight = weightMap.Map.GetValue(adjTileCoord);

                // This test runs on every neighbour before the visited check, so an already
                // visited or heavier cell can still be picked; with MaxWeight 40 and
                // frankComfyDist 10 a neighbour needs a weight below 30.
                if (weightMap.MaxWeight - adjWeight > frankComfyDist && checkShadowness(adjTileCoord))
				{
                    maze.frank = adjTileCoord;
                    return;
				}

                if (adjWeight <= curWeight && visited.Add(adjTileCoord))
				{
				    queue.Enqueue(adjTileCoord);
				}
            }
        }
	}
}
