// Stand-in for the engine's audio mixer assets: exposed parameter values, groups and the current snapshot are kept; nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public sealed class AudioMixer : Object
	{
		private readonly KeyedValues<string, float> parameters = new KeyedValues<string, float>();
		internal readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

		internal AudioMixerSnapshot currentSnapshot;

		public bool SetFloat(string name, float value)
		{
			this.parameters.Set(name, value);
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return this.parameters.TryGet(name, out value);
		}

		// Groups whose path ("Master/Sound/...") contains the given sub-path.
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			List<AudioMixerGroup> result = new List<AudioMixerGroup>();
			foreach (AudioMixerGroup group in this.groups)
			{
				if (string.IsNullOrEmpty(subPath) || group.path.Contains(subPath))
				{
					result.Add(group);
				}
			}
			return result.ToArray();
		}
	}

	public class AudioMixerGroup : Object
	{
		internal string path = string.Empty;
	}

	public class AudioMixerSnapshot : Object
	{
		internal AudioMixer audioMixer;

		// The mixer switches to this snapshot (at once: nothing is mixed, so there is nothing to blend).
		public void TransitionTo(float timeToReach)
		{
			if (this.audioMixer != null)
			{
				this.audioMixer.currentSnapshot = this;
			}
		}
	}
}
