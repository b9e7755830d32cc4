using UnityEngine;

namespace Quests.DewInternal
{
	/// <summary>
	/// One dew drop of the dew quest; DewPreset holds its prefab.
	/// </summary>
	public class Dew : MonoBehaviour
	{
	}
}
