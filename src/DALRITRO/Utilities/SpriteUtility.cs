using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// A sprite's size in world units (its pixel rect divided by its pixels per unit) and its
	/// pivot as a fraction of that size.
	/// </summary>
	public static class SpriteUtility
	{
		public static float SpriteWidth(this Sprite sprite)
		{
			return sprite.rect.width / sprite.pixelsPerUnit;
		}

		public static float SpriteHeight(this Sprite sprite)
		{
			return sprite.rect.height / sprite.pixelsPerUnit;
		}

		public static Vector2 SpriteSize(this Sprite sprite)
		{
			Rect rect = sprite.rect;
			return new Vector2(rect.width, rect.height) / sprite.pixelsPerUnit;
		}

		/// <summary>
		/// (0, 0) is the bottom left corner and (1, 1) the top right one.
		/// </summary>
		public static Vector2 SpritePivot(this Sprite sprite)
		{
			Rect rect = sprite.rect;
			Vector2 pivot = sprite.pivot;
			return new Vector2(pivot.x / rect.width, pivot.y / rect.height);
		}
	}
}
