// Stand-in for the engine's UI graphics (Graphic, Image, RawImage, Text): colours, sprites, text and flags are kept; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		protected static Texture2D s_WhiteTexture = Texture2D.whiteTexture;

		protected Material m_Material;

		public virtual Color color { get; set; } = Color.white;

		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform
		{
			get { return this.transform as RectTransform; }
		}

		public virtual Material material
		{
			get { return this.m_Material; }
			set { this.m_Material = value; }
		}

		public virtual Texture mainTexture
		{
			get { return s_WhiteTexture; }
		}

		// The mesh would be rebuilt before the next draw; nothing is drawn here.
		public virtual void SetVerticesDirty()
		{
		}

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		public Sprite sprite { get; set; }

		public Type type { get; set; }

		public bool preserveAspect { get; set; }

		public float fillAmount { get; set; } = 1f;

		public override Texture mainTexture
		{
			get
			{
				if (this.sprite == null)
				{
					return this.material != null && this.material.mainTexture != null ? this.material.mainTexture : s_WhiteTexture;
				}
				return this.sprite.texture;
			}
		}

		// The sprite's size in pixels, scaled from the sprite's pixels per unit to the canvas' reference of 100.
		public void SetNativeSize()
		{
			if (this.sprite == null || this.rectTransform == null)
			{
				return;
			}
			Rect r = this.sprite.rect;
			float scale = 100f / this.sprite.pixelsPerUnit;
			RectTransform rt = this.rectTransform;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(r.width * scale, r.height * scale);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }

		public override Texture mainTexture
		{
			get
			{
				if (this.texture == null)
				{
					return this.material != null && this.material.mainTexture != null ? this.material.mainTexture : s_WhiteTexture;
				}
				return this.texture;
			}
		}
	}

	public class Text : MaskableGraphic
	{
		private TextGenerator generator;

		public string text { get; set; } = string.Empty;

		public Font font { get; set; }

		public int fontSize { get; set; } = 14;

		public TextAnchor alignment { get; set; }

		// The layout of the current text in the current rect, recomputed on each read.
		public TextGenerator cachedTextGenerator
		{
			get
			{
				if (this.generator == null)
				{
					this.generator = new TextGenerator();
				}
				Rect rect = this.rectTransform != null ? this.rectTransform.rect : new Rect();
				this.generator.Populate(this.text, this.fontSize, this.alignment, rect);
				return this.generator;
			}
		}
	}
}

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	// Stand-in for the engine's Font asset: only its name.
	public sealed class Font : Object
	{
	}
}
