using UnityEngine;

namespace ALDAREX
{
	/// <summary>
	/// The final boss's obstacle generator, handed by the crow to its attacks.
	/// </summary>
	public class ALDAREX_ObstacleGenerator : MonoBehaviour
	{
	}
}
