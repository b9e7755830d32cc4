namespace EffectManagerInternal
{
	/// <summary>
	/// Distortion quality. Effects compare the values as ints, so a mode is shown when the chosen
	/// level is at or above it.
	/// </summary>
	public enum DistortionMode
	{
		High,
	}
}
