using UnityEngine;

namespace DALRITRO
{
	/// <summary>
	/// Base of components that drive a MeshRenderer of their own; subclasses fetch the renderer
	/// into _renderer.
	/// </summary>
	public abstract class MeshRendererExposer : MonoBehaviour
	{
		protected MeshRenderer _renderer;
	}
}
