// Stand-in for the post-processing renderer side: render context, property sheets and blits; every draw call does nothing.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
	public abstract class PostProcessEffectRenderer
	{
		public virtual void Init()
		{
		}

		public abstract void Render(PostProcessRenderContext context);

		public virtual void Release()
		{
		}
	}

	public abstract class PostProcessEffectRenderer<T> : PostProcessEffectRenderer
		where T : PostProcessEffectSettings
	{
		public T settings { get; internal set; }
	}

	/// <summary>
	/// What a renderer draws with. Nothing executes the command buffer.
	/// </summary>
	public sealed class PostProcessRenderContext
	{
		public PropertySheetFactory propertySheets { get; } = new PropertySheetFactory();

		public CommandBuffer command { get; set; }

		public RenderTargetIdentifier source { get; set; }

		public RenderTargetIdentifier destination { get; set; }
	}

	/// <summary>
	/// One sheet per shader, made on first request.
	/// </summary>
	public sealed class PropertySheetFactory
	{
		private readonly Dictionary<Shader, PropertySheet> sheets = new Dictionary<Shader, PropertySheet>();

		public PropertySheet Get(Shader shader)
		{
			PropertySheet sheet;
			if (!this.sheets.TryGetValue(shader, out sheet))
			{
				sheet = new PropertySheet();
				this.sheets.Add(shader, sheet);
			}
			return sheet;
		}
	}

	/// <summary>
	/// A shader's property values and enabled keywords.
	/// </summary>
	public sealed class PropertySheet
	{
		private readonly HashSet<string> keywords = new HashSet<string>();

		internal PropertySheet()
		{
		}

		public MaterialPropertyBlock properties { get; } = new MaterialPropertyBlock();

		public void ClearKeywords()
		{
			this.keywords.Clear();
		}

		public void EnableKeyword(string keyword)
		{
			this.keywords.Add(keyword);
		}
	}

	public static class RuntimeUtilities
	{
		/// <summary>
		/// Draws nothing.
		/// </summary>
		public static void BlitFullscreenTriangle(CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass)
		{
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				Object.Destroy(obj);
			}
		}
	}
}
