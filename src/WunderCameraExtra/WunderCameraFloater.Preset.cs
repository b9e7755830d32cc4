namespace WunderCameraExtra
{
	/// <summary>
	/// The preset half of the floater, kept apart so the core builds without the preset asset type.
	/// </summary>
	public partial class WunderCameraFloater
	{
		public void ApplyPreset(WunderCameraFloaterPreset preset)
		{
			_amplitude = preset.amplitude;
			_frequency = preset.frequency;
		}
	}
}
