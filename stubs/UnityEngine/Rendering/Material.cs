// Stand-in for the engine's Material, MaterialPropertyBlock and Shader: property values kept in dictionaries; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private static readonly int mainTexId = Shader.PropertyToID("_MainTex");

		private readonly KeyedValues<int, float> floats = new KeyedValues<int, float>();
		private readonly KeyedValues<int, Color> colors = new KeyedValues<int, Color>();
		private readonly KeyedValues<int, Vector4> vectors = new KeyedValues<int, Vector4>();
		private readonly KeyedValues<int, Texture> textures = new KeyedValues<int, Texture>();
		private readonly KeyedValues<int, Vector2> textureScales = new KeyedValues<int, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			this.name = source.name;
			this.CopyPropertiesAndShaderFromMaterial(source);
		}

		public Shader shader { get; set; }

		public Texture mainTexture
		{
			get { return this.GetTexture(mainTexId); }
			set { this.SetTexture(mainTexId, value); }
		}

		public Vector2 mainTextureScale
		{
			get { return this.GetTextureScale(mainTexId); }
			set { this.SetTextureScale(mainTexId, value); }
		}

		public void CopyPropertiesAndShaderFromMaterial(Material mat)
		{
			this.shader = mat.shader;
			this.floats.CopyFrom(mat.floats);
			this.colors.CopyFrom(mat.colors);
			this.vectors.CopyFrom(mat.vectors);
			this.textures.CopyFrom(mat.textures);
			this.textureScales.CopyFrom(mat.textureScales);
		}

		public void SetFloat(int nameID, float value)
		{
			this.floats.Set(nameID, value);
		}

		public float GetFloat(int nameID)
		{
			float value;
			return this.floats.TryGet(nameID, out value) ? value : 0f;
		}

		public void SetColor(int nameID, Color value)
		{
			this.colors.Set(nameID, value);
		}

		public Color GetColor(int nameID)
		{
			Color value;
			return this.colors.TryGet(nameID, out value) ? value : Color.white;
		}

		public void SetVector(int nameID, Vector4 value)
		{
			this.vectors.Set(nameID, value);
		}

		public void SetTexture(int nameID, Texture value)
		{
			this.textures.Set(nameID, value);
		}

		private Texture GetTexture(int nameID)
		{
			Texture value;
			return this.textures.TryGet(nameID, out value) ? value : null;
		}

		public void SetTextureScale(int nameID, Vector2 value)
		{
			this.textureScales.Set(nameID, value);
		}

		public Vector2 GetTextureScale(int nameID)
		{
			Vector2 value;
			return this.textureScales.TryGet(nameID, out value) ? value : Vector2.one;
		}
	}

	public sealed class MaterialPropertyBlock
	{
		private readonly KeyedValues<int, float> floats = new KeyedValues<int, float>();
		private readonly KeyedValues<int, Vector4> vectors = new KeyedValues<int, Vector4>();
		private readonly KeyedValues<int, Texture> textures = new KeyedValues<int, Texture>();

		internal void Clear()
		{
			this.floats.Clear();
			this.vectors.Clear();
			this.textures.Clear();
		}

		internal void CopyFrom(MaterialPropertyBlock other)
		{
			this.floats.CopyFrom(other.floats);
			this.vectors.CopyFrom(other.vectors);
			this.textures.CopyFrom(other.textures);
		}

		public void SetFloat(int nameID, float value)
		{
			this.floats.Set(nameID, value);
		}

		public void SetVector(int nameID, Vector4 value)
		{
			this.vectors.Set(nameID, value);
		}

		public void SetTexture(int nameID, Texture value)
		{
			this.textures.Set(nameID, value);
		}
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		private static readonly HashSet<string> globalKeywords = new HashSet<string>();
		private static readonly Dictionary<int, float> globalFloats = new Dictionary<int, float>();

		private Shader()
		{
		}

		// The same name always gives the same id within a run.
		public static int PropertyToID(string name)
		{
			lock (propertyIds)
			{
				int id;
				if (!propertyIds.TryGetValue(name, out id))
				{
					id = propertyIds.Count + 1;
					propertyIds.Add(name, id);
				}
				return id;
			}
		}

		// Every shader name is known: the shaders themselves are assets outside the code.
		public static Shader Find(string name)
		{
			// Any name gets a Shader here, even one that no shader has, so the result is never
			// null, whereas Unity's Shader.Find returns null for a shader it cannot find.
			lock (shaders)
			{
				Shader shader;
				if (!shaders.TryGetValue(name, out shader))
				{
					shader = new Shader();
					shader.name = name;
					shaders.Add(name, shader);
				}
				return shader;
			}
		}

		public static void EnableKeyword(string keyword)
		{
			globalKeywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			globalKeywords.Remove(keyword);
		}

		public static void SetGlobalFloat(string name, float value)
		{
			globalFloats[PropertyToID(name)] = value;
		}

		/// <summary>
		/// Does nothing here, whereas Unity loads all shaders up front.
		/// </summary>
		public static void WarmupAllShaders()
		{
		}
	}
}
