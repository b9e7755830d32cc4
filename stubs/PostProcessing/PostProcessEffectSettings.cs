// Stand-in for the post-processing effect settings base and its parameter overrides: values are kept; nothing is rendered.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
	public enum PostProcessEvent
	{
		BeforeTransparent,
		BeforeStack,
		AfterStack
	}

	/// <summary>
	/// Names the renderer, injection point and menu path of a custom effect.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class PostProcessAttribute : Attribute
	{
		public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem)
		{
			this.renderer = renderer;
			this.eventType = eventType;
			this.menuItem = menuItem;
		}

		public Type renderer { get; }

		public PostProcessEvent eventType { get; }

		public string menuItem { get; }
	}

	[Serializable]
	public class PostProcessEffectSettings : ScriptableObject
	{
		/// <summary>
		/// A newly made effect is on.
		/// </summary>
		public BoolParameter enabled = new BoolParameter { value = true, overrideState = true };

		public virtual bool IsEnabledAndSupported(PostProcessRenderContext context)
		{
			return this.enabled.value;
		}
	}

	/// <summary>
	/// A setting's value and whether the volume overrides it.
	/// </summary>
	[Serializable]
	public class ParameterOverride<T>
	{
		public bool overrideState;

		public T value;

		/// <summary>
		/// Blends between two volumes' values; values that cannot be blended switch from "from" to
		/// "to" as soon as t is above 0.
		/// </summary>
		public virtual void Interp(T from, T to, float t)
		{
			this.value = t > 0f ? to : from;
		}

		public static implicit operator T(ParameterOverride<T> prop)
		{
			return prop.value;
		}
	}

	[Serializable]
	public sealed class FloatParameter : ParameterOverride<float>
	{
		public override void Interp(float from, float to, float t)
		{
			this.value = from + (to - from) * t;
		}
	}

	[Serializable]
	public sealed class BoolParameter : ParameterOverride<bool>
	{
	}

	[Serializable]
	public sealed class TextureParameter : ParameterOverride<Texture>
	{
	}

	public enum GradingMode
	{
		LowDefinitionRange,
		HighDefinitionRange
	}

	[Serializable]
	public sealed class GradingModeParameter : ParameterOverride<GradingMode>
	{
	}
}
