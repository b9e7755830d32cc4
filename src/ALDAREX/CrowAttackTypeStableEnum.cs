using System;

namespace ALDAREX
{
	/// <summary>
	/// Serializable wrapper for CrowAttackType, like the other stable enum aliases.
	/// </summary>
	[Serializable]
	public class CrowAttackTypeStableEnum : StableEnum<CrowAttackType>
	{
	}
}
