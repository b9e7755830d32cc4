using UnityEngine.UI;

namespace SC.UI
{
	/// <summary>
	/// A selectable that shows its pressed look while held, for keys that are pressed and released
	/// rather than clicked.
	/// </summary>
	public class PressButton : Selectable
	{
	}
}
