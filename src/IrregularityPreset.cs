/*
 * Preset holding weighted groups of period ranges. Callers pick a group by probability, optionally
 * excluding one, and then read its ranges.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/IrregularityPreset", fileName = "IrregularityPreset")]
public class IrregularityPreset : ScriptableObject
{
	public PeriodGroup[] periodGroups
	{
		get
		{
			return _periodGroups.list;
		}
	}

	public bool isEmpty
	{
		get
		{
			// Callers should check this before randomGroup, since weighted picking from an empty
			// list has nothing to return.
			return _periodGroups.list.Length == 0;
		}
	}

	public PeriodGroup randomGroup
	{
		get
		{
			// Groups act as weights through their probability property.
			return RandomUtility.GetItemByProbabilities(_periodGroups.list);
		}
	}

	public PeriodGroup GetRandomGroupExcept(PeriodGroup group)
	{
		// Passing the current group lets the caller avoid picking the same group twice in a row.
		return RandomUtility.GetItemByProbabilitiesExcept(_periodGroups.list, group);
	}

	[System.Serializable]
	public class PeriodGroup : IProbable
	{
		public FloatRange[] periods
		{
			get
			{
				return _periods.list;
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
		FloatRangeList _periods;
		[SerializeField][Range(0f, 1f)]
		float _probability = 1f;
	}

	[System.Serializable]
	public class FloatRangeList : CustomPropertyArray<FloatRange>
	{

	}

	[System.Serializable]
	public class PeriodGroupList : CustomPropertyArray<PeriodGroup>
	{

	}

	[SerializeField]
	PeriodGroupList _periodGroups;
}
