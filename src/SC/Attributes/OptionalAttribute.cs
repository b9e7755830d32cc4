using UnityEngine;

namespace SC.Attributes
{
	/// <summary>
	/// Marks a serialized reference that may be left empty.
	/// </summary>
	public class OptionalAttribute : PropertyAttribute
	{
	}
}
