using UnityEngine;

namespace Quests.FeathersInternal
{
	/// <summary>
	/// One bird of the feathers quest; FeathersPreset holds the prefabs to pick from.
	/// </summary>
	public class Bird : MonoBehaviour
	{
	}
}
