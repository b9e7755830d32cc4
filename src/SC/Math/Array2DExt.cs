namespace SC.Math
{
	/// <summary>
	/// Reads and writes a cell of a two-dimensional array at a grid position: array[pos.x, pos.y].
	/// </summary>
	public static class Array2DExt
	{
		public static T GetValue<T>(this T[,] array, Vector2i pos)
		{
			return array[pos.x, pos.y];
		}

		public static void SetValue<T>(this T[,] array, T value, Vector2i pos)
		{
			array[pos.x, pos.y] = value;
		}
	}
}
