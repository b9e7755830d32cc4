using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Marks an enum field whose value is a combination of flags.
	/// </summary>
	public class EnumFlagAttribute : PropertyAttribute
	{
	}
}
