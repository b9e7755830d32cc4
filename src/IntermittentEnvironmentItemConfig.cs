/*
 * Base item config plus intermittent params, which default to kDefault; the string constant spells
 * the serialized field's name.
 */
using System;
using UnityEngine;

[Serializable]
public class IntermittentEnvironmentItemConfig : BaseEnvironmentItemConfig
{
	public const string			kIntermittentParamsPropName = "_intermittentParams";

	[SerializeField]
	private IntermittentEnvironmentParams		_intermittentParams = IntermittentEnvironmentParams.kDefault;

	public IntermittentEnvironmentParams		intermittentParams
	{
		get
		{
			return _intermittentParams;
		}
	}
}
