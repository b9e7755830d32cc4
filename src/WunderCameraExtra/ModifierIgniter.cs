/*
 * Runs each listed modifier's enter when this component is enabled and its exit when it is
 * disabled, passing the one assigned camera, so modifiers can be driven by toggling an object.
 */
using UnityEngine;

namespace WunderCameraExtra
{

	public class ModifierIgniter : MonoBehaviour
	{

		[SerializeField]
		private WunderCamera _camera;

		[SerializeField]
		private BaseWunderCameraModifier[ ] _modifiers;

		private void OnEnable()
		{
			for ( int i = 0, i_max = _modifiers.Length; i < i_max; i++ )
			{
				_modifiers[ i ].OnEnter ( _camera );
			}
		}

		private void OnDisable()
		{
			for ( int i = 0, i_max = _modifiers.Length; i < i_max; i++ )
			{
				_modifiers[ i ].OnExit ( _camera );
			}
		}

	}

}
