using UnityEngine.UI;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Base of the UI graphics that build their own mesh in OnPopulateMesh.
	/// </summary>
	public abstract class GraphicBase : MaskableGraphic
	{
	}
}
