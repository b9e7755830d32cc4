/*
 * Static helpers for turning sprites into modules. They read a sprite's pixels out of a whole
 * texture's colour array to test for transparency or to hash its content. They also copy GPU
 * textures into readable ones, parse weights from names, and fill neighbour lists. The colour
 * array is indexed row by row, using the texture width from ColorData.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace WaveFunctionCollapse
{

	public static class ModuleHelper
	{
		private static readonly Color kTransparent = new Color(0f, 0f, 0f, 0f);

		/// <summary>
		/// Scans only the sprite's rect and stops at the first pixel with alpha above 0; a rect
		/// with no pixels counts as transparent. Pixel (3, 2) in a 64-wide texture sits at index 3
		/// + 2 * 64 = 131.
		/// </summary>
		public static bool IsTransparent(Sprite sprite, ColorData colorData)
		{
			var rect = sprite.rect;
			var colors = colorData.colors;
			var width = (int) colorData.size.x;

			var globalXmin = (int) rect.xMin;
			var globalXmax = (int) rect.xMax;
			var globalYmin = (int) rect.yMin;
			var globalYmax = (int) rect.yMax;

			for (int localX = globalXmin; localX < globalXmax; localX++)
			{
				for (int localY = globalYmin; localY < globalYmax; localY++)
				{
					var colorIndex = localX + localY * width;
					var color = colors[colorIndex];

					if (color.a > 0f)
					{
						return false;
					}
				}
			}

			return true;
		}

		public static Texture2D CopyToReadableTexture(Texture2D texture)
		{
			// Reading back through a temporary render texture gives a CPU-readable RGBA32 copy.
			// Linear read-write avoids an sRGB conversion on the render texture.
			var renderTexture = RenderTexture.GetTemporary (texture.width, texture.height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);
			Graphics.Blit(texture, renderTexture);
			var oldRT = RenderTexture.active;
			
			RenderTexture.active = renderTexture;
			var newTexture = new Texture2D (texture.width, texture.height, TextureFormat.RGBA32, texture.mipmapCount > 0);
			newTexture.ReadPixels (new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
			newTexture.Apply ();
			
			// The previous active render texture is restored and the temporary one released. The
			// caller owns the returned texture.
			RenderTexture.active = oldRT;
			RenderTexture.ReleaseTemporary (renderTexture);
			
			return newTexture;
		}

		public static string GetSpriteHash(Sprite sprite, ColorData colorData)
		{
			var rect = sprite.rect;
			var size = colorData.size;
			var width = (int) size.x;

			// Returns null when the rect reaches past the texture size held in colorData.
			if (size.x < rect.xMax || size.y < rect.yMax)
			{
				return null;
			}

			var arraySize = (int) (rect.width * rect.height);
			var colors = colorData.colors;
			var values = new List<byte>(arraySize);
			string hash;

			var globalXmin = (int) rect.xMin;
			var globalXmax = (int) rect.xMax;
			var globalYmin = (int) rect.yMin;
			var globalYmax = (int) rect.yMax;

			for (int localX = globalXmin; localX < globalXmax; localX++)
			{
				for (int localY = globalYmin; localY < globalYmax; localY++)
				{
					var colorIndex = localX + localY * width;
					var color = colors[colorIndex];

					// Fully transparent pixels are zeroed first, so sprites that differ only in
					// the hidden RGB of clear pixels get the same hash.
					if (color.a == 0f)
					{
						color = kTransparent;
					}

					// Bytes are gathered column by column, with x outer and y inner. This order
					// must stay the same for hashes to remain comparable.
					Color32 color32 = color;
					
					values.Add(color32.r);
					values.Add(color32.g);
					values.Add(color32.b);
					values.Add(color32.a);
				}
			}

			using (var provider = new SHA1CryptoServiceProvider())
			{
				// A 20-byte SHA-1 digest becomes a 28-character Base64 string.
				hash = Convert.ToBase64String(provider.ComputeHash(values.ToArray()));
			}

			return hash;
		}

		/// <summary>
		/// module must already be a valid index, because the list is not grown. An empty slot is
		/// filled with a new Neighbour before the neighbour index is added.
		/// </summary>
		public static void Add(this IList<Neighbour> list, NeighbourType type, int module, int neighbour)
		{
			var neighbourObject = list[module];

			if (neighbourObject == null)
			{
				list[module] = neighbourObject = new Neighbour();
			}

			neighbourObject.Add(type, neighbour);
		}

		/// <summary>
		/// Parses the first number found after the last marker, in invariant culture so the decimal
		/// point is always a full stop. Without a marker or a number the weight is 1: "grass#2.5"
		/// gives 2.5, "grass#v3" gives 3, and "grass" gives 1.
		/// </summary>
		public static float GetWeight(string name, string marker = "#")
		{
			var weight = 1f;
			var markerIndex = name.LastIndexOf(marker);

			if (markerIndex >= 0)
			{
				var pattern = "([-+]?[0-9]*\\.?[0-9]+)";
				var match = Regex.Match(name.Substring(markerIndex + 1), pattern);

				if (match.Success)
				{
					weight = Convert.ToSingle(match.Groups[1].Value, CultureInfo.InvariantCulture);
				}
			}

			return weight;
		}

		public static NeighbourType Opposite(this NeighbourType type)
		{
			switch (type)
			{
				case NeighbourType.Top:
					return NeighbourType.Bottom;
				case NeighbourType.Left:
					return NeighbourType.Right;
				case NeighbourType.Right:
					return NeighbourType.Left;
				case NeighbourType.Bottom:
				default:
					// Bottom and any unknown value both map to Top.
					return NeighbourType.Top;
			}
		}
	}
}
