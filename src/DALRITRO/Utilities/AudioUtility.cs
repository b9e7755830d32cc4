using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Volume conversions for mixer parameters (which take decibels) and exact clip lengths.
	/// </summary>
	public static class AudioUtility
	{
		/// <summary>
		/// Mixer level of silence, in decibels.
		/// </summary>
		public const float kZeroVolume = -80f;

		/// <summary>
		/// Mixer level of unchanged volume, in decibels.
		/// </summary>
		public const float kNormalVolume = 0f;

		/// <summary>
		/// 1 gives 0 dB, 0.5 about -6 dB; 0 and anything quiet enough to fall below the mixer's
		/// floor give kZeroVolume.
		/// </summary>
		public static float VolumeLinearToDecibel(float linear)
		{
			if (linear <= 0f)
			{
				return kZeroVolume;
			}
			return Mathf.Max(kZeroVolume, 20f * Mathf.Log10(linear));
		}

		/// <summary>
		/// Length in seconds from the sample count, without the rounding of AudioClip.length.
		/// </summary>
		public static double GetPreciseLength(this AudioClip clip)
		{
			return (double)clip.samples / clip.frequency;
		}
	}
}
