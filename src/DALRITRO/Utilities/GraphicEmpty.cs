using UnityEngine.UI;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Draws nothing but still takes raycasts, so an area can catch pointer input without an image.
	/// </summary>
	public class GraphicEmpty : GraphicBase
	{
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}
	}
}
