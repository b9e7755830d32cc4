/*
 * Data types for building wave function collapse modules from sprites. SpriteBorderData keeps a
 * sprite together with the colours along its four edges. It tests whether another sprite's edge
 * matches one of its own, and turns its edges into a Limitations list of sides. SpriteSheet pairs
 * sprites with a probability through IProbable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace WaveFunctionCollapse
{

	[Serializable]
	public struct SpriteSheet : IProbable
	{
		#pragma warning disable 649
		[SerializeField] public Sprite[] sprites;
		[SerializeField] private float _probability;
		#pragma warning restore 649

		public SpriteSheet(Sprite[] sprites, float probability)
		{
			this.sprites = sprites;
			this._probability = probability;
		}

		public float probability { get { return _probability; } }
	}

	[Serializable]
	public struct Limitations
	{
		#pragma warning disable 649
		[SerializeField] public NeighbourType[] types;
		#pragma warning restore 649

		public Limitations(NeighbourType[] types)
		{
			this.types = types;
		}
	}

	public class SpriteBorderData
	{
		public Sprite sprite;
		/// <summary>
		/// The constructor only sizes these arrays: top and bottom to the rect width, left and
		/// right to its height, so a 16 by 32 sprite gets 16 and 32 entries. All entries start as
		/// default colours with alpha 0 until filled.
		/// </summary>
		public Color[] topBorder;
		public Color[] leftBorder;
		public Color[] rightBorder;
		public Color[] bottomBorder;

		public SpriteBorderData(Sprite sprite)
		{
			this.sprite = sprite;

			var rect = sprite.rect;
			var size = rect.size;
			var sizeX = (int) size.x;
			var sizeY = (int) size.y;

			topBorder = new Color[sizeX];
			leftBorder = new Color[sizeY];
			rightBorder = new Color[sizeY];
			bottomBorder = new Color[sizeX];
		}

		/// <summary>
		/// Top, Left and Right are listed when their edge has any pixel with alpha above 0. Bottom
		/// works the other way round and is listed only when its edge is fully transparent. Sides
		/// in ignoredTypes are never listed. For example, an opaque left edge with the other three
		/// edges clear gives Left and Bottom.
		/// </summary>
		public Limitations GetLimitations(HashSet<NeighbourType> ignoredTypes = null)
		{
			var map = new Dictionary<NeighbourType, Color[]>()
			{
				{ NeighbourType.Top, topBorder },
				{ NeighbourType.Left, leftBorder },
				{ NeighbourType.Right, rightBorder },
				{ NeighbourType.Bottom, bottomBorder }
			};

			var limitations = new Limitations
			{
				
			};

			var types = new List<NeighbourType>(4);

			foreach (var item in map)
			{
				var type = item.Key;
				var border = item.Value;

				if (ignoredTypes == null || !ignoredTypes.Contains(type))
				{
					var transparent = true;

					for (int i = 0, length = border.Length; i < length; i++)
					{
						var color = border[i];

						if (color.a > 0f)
						{
							transparent = false;

							// Special case for bottom
							if (type == NeighbourType.Bottom)
							{
								break;
							}
							else
							{
								types.Add(type);
								break;
							}
						}
					}

					if (transparent && type == NeighbourType.Bottom)
					{
						types.Add(type);
					}
				}
			}

			limitations.types = types.ToArray();

			return limitations;
		}

		/// <summary>
		/// Any other adjacency value is treated as horizontal.
		/// </summary>
		public bool IsAdjacent(SpriteBorderData other, AdjacencyType type)
		{
			switch (type)
			{
				case AdjacencyType.Horizontal:
					return IsAdjacentHorizontally(other);
				case AdjacencyType.Vertical:
					return IsAdjacentVertically(other);
				default:
					return IsAdjacentHorizontally(other);
			}
		}

		/// <summary>
		/// True when this sprite's right edge matches other's left edge, so other fits to the
		/// right. Edges of different lengths never match.
		/// </summary>
		private bool IsAdjacentHorizontally(SpriteBorderData other)
		{
			var otherLeftBorder = other.leftBorder;
			var thisRightBorder = this.rightBorder;

			if (otherLeftBorder.Length != thisRightBorder.Length)
			{
				return false;
			}

			for (int i = 0, length = otherLeftBorder.Length; i < length; i++)
			{
				var otherLeftColor = otherLeftBorder[i];
				var thisRightColor = thisRightBorder[i];

				// Pixels clear on both sides are skipped, whatever their RGB. If only one side is
				// clear, the pair is compared with Color equality like any other.
				bool ignoreCheck =
					otherLeftColor.a == 0f &&
					thisRightColor.a == 0f;

				if (!ignoreCheck)
				{
					if (thisRightColor != otherLeftColor)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Compares this sprite's top edge with other's bottom edge, so other is the sprite placed
		/// above. The per-pixel rule is the same as in the horizontal test.
		/// </summary>
		private bool IsAdjacentVertically(SpriteBorderData other)
		{
			var otherBottomBorder = other.bottomBorder;
			var thisTopBorder = this.topBorder;

			if (otherBottomBorder.Length != thisTopBorder.Length)
			{
				return false;
			}

			for (int i = 0, length = otherBottomBorder.Length; i < length; i++)
			{
				var thisTopColor = thisTopBorder[i];
				var otherBottomColor = otherBottomBorder[i];

				bool ignoreCheck =
					thisTopColor.a == 0f &&
					otherBottomColor.a == 0f;

				if (!ignoreCheck)
				{
					if (otherBottomColor != thisTopColor)
					{
						return false;
					}
				}
			}

			return true;
		}
	}

}
