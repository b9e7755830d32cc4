using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Changes only the alpha of a renderer's or graphic's color.
	/// </summary>
	public static class ColorUtility
	{
		public static void SetAlpha(this Graphic graphic, float alpha)
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}

		public static void SetAlpha(this SpriteRenderer renderer, float alpha)
		{
			Color color = renderer.color;
			color.a = alpha;
			renderer.color = color;
		}

		/// <summary>
		/// The same colour with the given alpha.
		/// </summary>
		public static Color SetAlpha(this Color color, float alpha)
		{
			color.a = alpha;
			return color;
		}
	}
}
