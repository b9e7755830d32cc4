namespace DALRITRO.Utilities
{
	public static class ProbabilityUtility
	{
		/// <summary>
		/// True with chance probability (0 never, 1 always).
		/// </summary>
		public static bool GetLucky(this float probability)
		{
			return RandomUtility.GetLucky(probability);
		}
	}
}
