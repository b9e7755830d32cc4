// Stand-in for the post-processing profile asset: a list of effect settings.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
	public sealed class PostProcessProfile : ScriptableObject
	{
		public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

		/// <summary>
		/// Creates settings of type T, adds them to the list and returns them.
		/// </summary>
		public T AddSettings<T>() where T : PostProcessEffectSettings
		{
			T effect = ScriptableObject.CreateInstance<T>();
			this.settings.Add(effect);
			return effect;
		}
	}
}
