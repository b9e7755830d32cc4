/*
 * Serializable config for one environment item: the prefab, the transform it spawns under and a
 * probability limited to the normalized range, 1 by default. The two string constants spell the
 * serialized field names, so renaming either field leaves its constant stale.
 */
using System;
using UnityEngine;
using WunderCameraExtra;

[Serializable]
public class BaseEnvironmentItemConfig : BasePoolRecyclableGeneratableConfig<EnvironmentItem>
{
	public const string		kItemPropName = "_item";
	public const string		kSpawnParentPropName = "_spawnParent";

	// NOTE: Pay attention on naming !!!
	[SerializeField]
	protected EnvironmentItem			_item;
	[SerializeField]
	protected Transform					_spawnParent;
	[SerializeField]
	[NormalizedRange]
	protected float						_probability = 1f;



	public override EnvironmentItem		generatable
	{
		get
		{
			return _item;
		}
	}

	public override float				probability
	{
		get
		{
			return _probability;
		}
	}

	public EnvironmentItem				item
	{
		get
		{
			return _item;
		}
	}

	public Transform					spawnParent
	{
		get
		{
			return _spawnParent;
		}
	}
}
