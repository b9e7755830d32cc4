/*
 * Holds shared values for the maze scene: tile size and overlap, maximum maze size, shadow offsets
 * and sprite sorting orders. It also stores the current maze size that tile draw orders are
 * computed from.
 */
using SC.Math;
using UnityEngine;

static class STRE_Helper
{
	#region Constants
	
	public const float sceneEclipseFadeDuration = 3f;

	public static readonly Vector2i maxMazeSize = Vector2i.one * 4096;
    public static readonly Vector2 tileLapping = new Vector2(0.0002f, 0.0002f);
    public static readonly Vector2 tileSize = new Vector2(0.2f, 0.2f);
	public static readonly Vector2i[] shadowDirs = new[]
	{
		Vector2i.up,
		Vector2i.up + Vector2i.right,
		Vector2i.right
	};

    #endregion
    
    #region Fields

	public static Vector2i mazeSize;

	#endregion
    
    #region Draw Orders
	
	public static class DrawOrders
	{
		public const int chu = 10;
		public const int sunrays = 11;
		public const int musicPlayer = 10;
		public const int frank = 3;
		public const int mask = 6;
		public const int wall = 4;
		public const int ceil = 12;
		public const int shadow = 2;
		public const int floorButton = 2;
		public const int floor = 1;
		
		private const int chuLocal = 4;
	}
	
	private static int GetTileOrder(int y, int maxY)
	{
		// Lower rows draw later. For example, y 1000 with maxY 1024 gives 24 * 6 + 10 = 154.
		return (maxY - y) * 6 + DrawOrders.chu;
	}

	public static int GetTileOrder(int y)
	{
		return GetTileOrder(y, 1024);
	}

	static int GetTileOrderInternal(Vector2i pos)
	{
		// x is clamped to the last column. For example, mazeSize (9, 9) and pos (3, 4) give (9 - 4
		// + 3) * 5 + 10 = 50, while pos (12, 4) is clamped to column 8 and gives 75. mazeSize must
		// be set before this is called.
		return (mazeSize.y - pos.y + System.Math.Min(pos.x, mazeSize.x - 1)) * 5 + DrawOrders.chu;
	}

	public static int GetTileOrder(Vector2i pos)
	{
		return GetTileOrderInternal(pos);
	}
	#endregion

	#region Tiles

	public static bool IsWall(MazeGenerator.TileType tileType)
	{
		if(tileType == MazeGenerator.TileType.Wall) return true;
		return false;
	}

	#endregion
}
