using System.Collections.Generic;
using UnityEngine;

namespace DALRITRO.Utilities
{
	public static class LayerMaskUtility
	{
		private const int kLayersCount = 32;

		/// <summary>
		/// The layer indices set in the mask, in ascending order; for mask 0b101 this yields 0 and 2.
		/// </summary>
		public static IEnumerable<int> GetLayers(this LayerMask layerMask)
		{
			int mask = layerMask.value;

			for (int i = 0; i < kLayersCount; ++i)
			{
				if ((mask & (1 << i)) != 0)
				{
					yield return i;
				}
			}
		}
	}
}
