/*
 * Base item config plus an isIrregular flag, which IrregularEnvironmentGenerator reads to decide
 * whether a spawn is blocked.
 */
using System;
using UnityEngine;

[Serializable]
public class IrregularEnvironmentItemConfig : BaseEnvironmentItemConfig
{
	public const string			kIntermittentParamsPropName = "_intermittentParams";
	[SerializeField]
	private bool				_isIrregular;

	public bool					isIrregular
	{
		get
		{
			return _isIrregular;
		}
	}
}
