// Stand-in for the engine's textures: Texture2D really holds its pixels; RenderTexture only keeps its size.
using System;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
		Mirror = 2,
		MirrorOnce = 3
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}

	public enum RenderTextureReadWrite
	{
		Default = 0,
		Linear = 1,
		sRGB = 2
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }

		public virtual int height { get; set; }

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		public TextureWrapMode wrapMode { get; set; }

		public int anisoLevel { get; set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		private static Texture2D white;
		private Color[] pixels;
		private bool readable = true;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			this.format = textureFormat;
			this.mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
			this.pixels = new Color[width * height];
		}

		public TextureFormat format { get; private set; }

		public int mipmapCount { get; private set; }

		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4, TextureFormat.RGBA32, false);
					for (int i = 0; i < white.pixels.Length; i++)
					{
						white.pixels[i] = Color.white;
					}
				}
				return white;
			}
		}

		public Color[] GetPixels()
		{
			if (!this.readable)
			{
				throw new ArgumentException("Texture '" + this.name + "' is not readable.");
			}
			return (Color[])this.pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != this.pixels.Length)
			{
				throw new ArgumentException("SetPixels: the array size does not match the texture size.");
			}
			Array.Copy(colors, this.pixels, colors.Length);
		}

		// Reads from the active render texture; nothing is ever drawn into it, so the region becomes clear black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int px = destX + x;
					int py = destY + y;
					if (px >= 0 && py >= 0 && px < this.width && py < this.height)
					{
						this.pixels[py * this.width + px] = new Color(0f, 0f, 0f, 0f);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing here, as the pixels live only in this object; in Unity, pixel changes reach
		/// the GPU only through Apply.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
			if (makeNoLongerReadable)
			{
				this.readable = false;
			}
		}

		/// <summary>
		/// The format is left unchanged here, whereas Unity converts the texture to a compressed
		/// format.
		/// </summary>
		public void Compress(bool highQuality)
		{
		}

		// Takes the size from a PNG or JPEG header; pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
			{
				return false;
			}
			int w = 0;
			int h = 0;
			if (data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						h = (data[i + 5] << 8) | data[i + 6];
						w = (data[i + 7] << 8) | data[i + 8];
						break;
					}
					i += 2 + length;
				}
			}
			if (w <= 0 || h <= 0)
			{
				return false;
			}
			this.width = w;
			this.height = h;
			this.format = TextureFormat.RGBA32;
			this.pixels = new Color[w * h];
			this.readable = true;
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		private RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }

		public RenderTextureFormat format { get; set; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			// Each call makes a new texture and ReleaseTemporary does nothing, whereas Unity pools
			// temporary render textures and reuses released ones.
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}
}
