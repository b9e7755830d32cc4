// Stand-in for the engine's Sprite: a rectangle of a texture with a pivot; geometry computed as a plain quad.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Sprite()
		{
		}

		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		// Pivot in pixels, from the rect's bottom-left corner.
		public Vector2 pivot { get; private set; }

		public float pixelsPerUnit { get; private set; }

		public Bounds bounds
		{
			get
			{
				Vector2 size = new Vector2(this.rect.width, this.rect.height) / this.pixelsPerUnit;
				Vector2 center = (new Vector2(this.rect.width, this.rect.height) * 0.5f - this.pivot) / this.pixelsPerUnit;
				return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
			}
		}

		// Corners of the full-rect quad in local units: top-left, top-right, bottom-left, bottom-right.
		public Vector2[] vertices
		{
			get
			{
				Bounds b = this.bounds;
				return new Vector2[]
				{
					new Vector2(b.min.x, b.max.y),
					new Vector2(b.max.x, b.max.y),
					new Vector2(b.min.x, b.min.y),
					new Vector2(b.max.x, b.min.y)
				};
			}
		}

		public ushort[] triangles
		{
			get { return new ushort[] { 0, 1, 3, 3, 2, 0 }; }
		}

		public Vector2[] uv
		{
			get
			{
				float w = this.texture != null && this.texture.width > 0 ? this.texture.width : 1f;
				float h = this.texture != null && this.texture.height > 0 ? this.texture.height : 1f;
				Rect r = this.rect;
				return new Vector2[]
				{
					new Vector2(r.xMin / w, r.yMax / h),
					new Vector2(r.xMax / w, r.yMax / h),
					new Vector2(r.xMin / w, r.yMin / h),
					new Vector2(r.xMax / w, r.yMin / h)
				};
			}
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}
	}
}

namespace UnityEngine.Sprites
{
	// Stand-in for the engine's sprite data helpers: UVs computed from the sprite's rect in its texture.
	public static class DataUtility
	{
		public static Vector4 GetOuterUV(Sprite sprite)
		{
			Texture2D texture = sprite.texture;
			if (texture == null || texture.width == 0 || texture.height == 0)
			{
				return new Vector4(0f, 0f, 1f, 1f);
			}
			Rect r = sprite.rect;
			return new Vector4(r.xMin / texture.width, r.yMin / texture.height, r.xMax / texture.width, r.yMax / texture.height);
		}
	}
}
