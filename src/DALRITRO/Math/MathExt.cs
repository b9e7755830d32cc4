namespace DALRITRO.Math
{
	/// <summary>
	/// The remapping helpers under the name DALRITRO.Math.MathExt that some files use; the work is
	/// done by SC.Math.MathExt.
	/// </summary>
	public static class MathExt
	{
		public static float LerpClamp(float x, float x0, float x1, float y0, float y1)
		{
			return SC.Math.MathExt.LerpClamp(x, x0, x1, y0, y1);
		}

		public static float LerpClamp(float x, FloatRange from, FloatRange to)
		{
			return SC.Math.MathExt.LerpClamp(x, from, to);
		}

		/// <summary>
		/// The index after index among count, wrapping from the last back to 0.
		/// </summary>
		public static int Next(int index, int count)
		{
			return (index + 1) % count;
		}

		/// <summary>
		/// The index before index among count, wrapping from 0 to the last.
		/// </summary>
		public static int Prev(int index, int count)
		{
			return (index - 1 + count) % count;
		}
	}
}
