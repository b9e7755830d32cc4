namespace DALRITRO.Landings
{
	public static class LND_HashHelperExtension
	{
		/// <summary>
		/// Stop that may be called before the helper is created.
		/// </summary>
		public static void StopSafe(this LND_HashHelper helper)
		{
			if (helper != null)
			{
				helper.Stop();
			}
		}
	}
}
