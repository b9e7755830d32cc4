using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// The in-game table's button leading to the full game's page; its press is wired on the
	/// button itself.
	/// </summary>
	public class IngameFullGameButton : MonoBehaviour
	{
	}
}
