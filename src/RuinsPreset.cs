/*
 * Lists ruin modules for the wave function collapse generator. Each entry pairs module data with a
 * grid size and a probability weight used when picking modules.
 */
using WaveFunctionCollapse;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/RuinsPreset", fileName = "RuinsPreset")]
public class RuinsPreset : ScriptableObject
{
	public Data[] modules
	{
		get
		{
			return _modules.list;
		}
	}

	[System.Serializable]
	public class Data : IProbable
	{
		public ModuleData data
		{
			get
			{
				return _data;
			}
		}

		public Vector2i size
		{
			get
			{
				return _size;
			}
		}

		public float probability
		{
			get
			{
				return _probability;
			}
		}

		[SerializeField]
		ModuleData _data;
		[SerializeField]
		Vector2i _size = kDefaultSize;
		[SerializeField, NormalizedRange]
		float _probability = 1f;

		/// <summary>
		/// Default footprint of 8 by 6 applied to new entries.
		/// </summary>
		static readonly Vector2i kDefaultSize = new Vector2i(8, 6);
	}
	
	[System.Serializable]
	class DataList : CustomPropertyArray<Data>
	{

	}

	[SerializeField]
	DataList _modules;
}
