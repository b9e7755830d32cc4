using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// An effect on a credits line that reacts when the line is highlighted and when it is left.
	/// </summary>
	public abstract class OptionsCreditsItemEffector : MonoBehaviour
	{
		public abstract void Init();

		public abstract void OnItemShown();

		public abstract void OnItemHidden();
	}
}
