using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Sizes of sliced or tiled sprite renderers, and their colour without touching the alpha.
	/// </summary>
	public static class SpriteRendererUtility
	{
		public static void SetWidth(this SpriteRenderer renderer, float width)
		{
			Vector2 size = renderer.size;
			size.x = width;
			renderer.size = size;
		}

		public static void SetHeight(this SpriteRenderer renderer, float height)
		{
			Vector2 size = renderer.size;
			size.y = height;
			renderer.size = size;
		}

		/// <summary>
		/// Takes the red, green and blue of color and keeps the renderer's own alpha.
		/// </summary>
		public static void SetOpaque(this SpriteRenderer renderer, Color color)
		{
			color.a = renderer.color.a;
			renderer.color = color;
		}
	}
}
