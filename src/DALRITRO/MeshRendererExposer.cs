using UnityEngine;

namespace DALRITRO
{
	/// <summary>
	/// Base of components that drive a MeshRenderer of their own; subclasses fetch the renderer
	/// into _renderer.
	/// </summary>
	public abstract class MeshRendererExposer : MonoBehaviour
	{
		[SerializeField]
		private int _sortingOrder;

		protected MeshRenderer _renderer;

		/// <summary>
		/// Applies the sorting order set in the inspector (a MeshRenderer has no field of its own
		/// for it there); _renderer must be fetched first.
		/// </summary>
		protected void InitSortingOrder()
		{
			this._renderer.sortingOrder = this._sortingOrder;
		}
	}
}
