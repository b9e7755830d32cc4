using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DALRITRO.Utilities;

namespace MasterMenuInternal
{
	/// <summary>
	/// The looping sounds the master menu plays for each biome (BiomeName.NONE for slots that have
	/// not left the intro).
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObjects/MasterMenu/MasterMenuBiomeAmbienceContainer")]
	public class MasterMenuBiomeAmbienceContainer : BaseKeyValueContainer<BiomeName, MasterMenuBiomeAmbienceContainer.AudioData[]>
	{
		[Serializable]
		public class AudioData
		{
			public AudioClip clip;
			public AudioMixerGroup mixerGroup;
			public float volume = 1.0f;
		}

		[Serializable]
		public class Ambience
		{
			public BiomeName biome;
			public AudioData[] sounds;
		}

		[Serializable]
		public class AmbienceList : CustomPropertyArray<Ambience>
		{
		}

		[SerializeField]
		private AmbienceList _ambiences = new AmbienceList();

		protected override IEqualityComparer<BiomeName> comparer
		{
			get { return Comparers.BiomeNameComparer; }
		}

		/// <summary>
		/// Null for a biome with no ambience.
		/// </summary>
		public AudioData[] this[BiomeName biome]
		{
			get
			{
				AudioData[] sounds = null;
				TryGet(biome, ref sounds);
				return sounds;
			}
		}

		/// <summary>
		/// A biome listed twice keeps its last sounds.
		/// </summary>
		protected override void Populate()
		{
			Ambience[] list = _ambiences.list;
			for (int i = 0; i < list.Length; i++)
			{
				Ambience ambience = list[i];
				_container[ambience.biome] = ambience.sounds;
			}
		}
	}
}
