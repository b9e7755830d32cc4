namespace MasterMenuInternal
{
	/// <summary>
	/// Modes offered by the custom effects spinner.
	/// </summary>
	public enum CustomEffectMode
	{
	}
}
