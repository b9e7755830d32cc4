/*
 * Wraps Unity's Screen API to report the window size, compare and classify resolutions, and apply
 * a resolution. GetUniqueResolutions converts Screen.resolutions to ScreenResolution values and
 * collects them in a HashSet to drop entries that ScreenResolution treats as equal. It then
 * converts them back and removes portrait ones. GetMaxResolution takes the last entry of that
 * array, and SetResolution falls back on it when given a non-positive size.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DALRITRO.Utilities
{
	public static class ScreenUtility
	{
		public static ScreenResolution currentWindowSize
		{
			get { return new ScreenResolution(Screen.width, Screen.height); }
		}
		
		
		public static bool EqualDimensions(this Resolution self, Resolution other)
		{
			// Only width and height are compared, so resolutions differing in refresh rate count
			// as equal.
			return self.width == other.width && self.height == other.height;
		}
		public static bool EqualDimensions(this ScreenResolution self, ScreenResolution other)
		{
			return self.width == other.width && self.height == other.height;
		}
		
		public static bool IsVertical(Resolution resolution)
		{
			// A square resolution is not vertical, so the exclusion step keeps it.
			return resolution.height > resolution.width;
		}
		public static bool IsVertical(this ScreenResolution resolution)
		{
			return resolution.height > resolution.width;
		}
		
		public static Resolution GetMaxResolution()
		{
			// With no entries left, default(Resolution) is returned, whose width and height are 0.
			var maxResolution = default(Resolution);
			var resolutions = GetUniqueResolutions();

			if (resolutions.Length > 0)
			{
				maxResolution = resolutions[resolutions.Length - 1];
			}

			return maxResolution;
		}

		public static void SetResolution(Resolution resolution, bool isFullscreen)
		{
			// A zero or negative size, including the default returned above, is replaced by
			// GetMaxResolution's result.
			if (resolution.width <= 0 || resolution.height <= 0)
			{
				resolution = GetMaxResolution();
			}

			Screen.SetResolution(resolution.width, resolution.height, isFullscreen);
		}

		public static Resolution[] GetUniqueResolutions()
		{
			return ExcludeVerticalResolutions(ToResolutions(new HashSet<ScreenResolution>(ToScreenResolutions(Screen.resolutions))));
		}

		private static ScreenResolution[] ToScreenResolutions(ICollection<Resolution> resolutions)
		{
			int index = 0;
			ScreenResolution[] screenResolutions = new ScreenResolution[resolutions.Count];
				
			foreach (var resolution in resolutions)
			{
				// Each Resolution is converted to ScreenResolution by assignment; ToResolutions
				// does the reverse.
				screenResolutions[index++] = resolution;
			}
			
			return screenResolutions;
		}
		private static Resolution[] ToResolutions(ICollection<ScreenResolution> screenResolutions)
		{
			int index = 0;
			Resolution[] resolutions = new Resolution[screenResolutions.Count];
				
			foreach (var resolution in screenResolutions)
			{
				resolutions[index++] = resolution;
			}
			
			return resolutions;
		}
		private static Resolution[] ExcludeVerticalResolutions(ICollection<Resolution> resolutions)
		{
			var validResolutionsList = new List<Resolution>(resolutions.Count);
			
			foreach (var resolution in resolutions)
			{
				if (IsVertical(resolution)) continue;
				
				validResolutionsList.Add(resolution);
			}
			
			return validResolutionsList.ToArray();
		}
	}
}
