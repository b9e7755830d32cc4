/*
 * Turns a 2D trigger area into a camera zone. When a lower-level trigger enters, its camera is
 * recorded, each listed modifier's OnEnter runs, and then onEnter fires. When that same camera's
 * trigger leaves, the modifiers exit, onExit fires and the camera is cleared. Setting state
 * toggles the collider.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace WunderCameraExtra
{

	public class WunderCameraZone : MonoBehaviour
	{

		[SerializeField]
		private ModifierList _modifiers;

		[SerializeField]
		private WunderCameraHelper.TriggerLevelStableEnum _level = ( WunderCameraHelper.TriggerLevelStableEnum ) WunderCameraHelper.TriggerLevel.Highest;

		private Collider2D _collider;

		private WunderCamera _camera;

		private bool _state = true;

		public event Action<WunderCamera> onEnter;

		public event Action<WunderCamera> onExit;

		public Collider2D collider
		{
			get
			{
				return _collider;
			}
		}

		public bool state
		{
			get
			{
				return _state;
			}
			set
			{
				CaptureCollider();
				_state = value;
				_collider.enabled = _state;
			}
		}

		public void Cancel()
		{
			_state = false;
			// Runs the modifiers' exit but raises no onExit event and leaves _camera set; later
			// trigger exits are ignored because _state is now false.
			if ( _camera )
			{
				OnExitInternal ( _camera );
			}
		}

		private void Awake()
		{
			CaptureCollider();
		}

		private void OnTriggerEnter2D( Collider2D other )
		{
			if ( _state && other.CompareTag ( "WunderCameraTrigger" ) )
			{
				WunderCameraTrigger t = other.GetComponent<WunderCameraTrigger>();
				// The comparison is strict, so a trigger whose level equals the zone's does not
				// activate it.
				if ( t.level < ( WunderCameraHelper.TriggerLevel ) _level )
				{
					_camera = t.camera;
					OnEnter ( _camera );
				}
			}
		}

		private void OnTriggerExit2D( Collider2D other )
		{
			if ( _state && other.CompareTag ( "WunderCameraTrigger" ) )
			{
				WunderCameraTrigger t = other.GetComponent<WunderCameraTrigger>();
				// Only the camera that entered can end the zone; another camera's trigger leaving
				// is ignored.
				if ( t.level < ( WunderCameraHelper.TriggerLevel ) _level && t.camera == _camera )
				{
					OnExit ( _camera );
					_camera = null;
				}
			}
		}

		private void OnEnter( WunderCamera camera )
		{
			for ( int i = 0, i_max = _modifiers.list.Length; i < i_max; i++ )
			{
				_modifiers.list[ i ].OnEnter ( camera );
			}
			onEnter.InvokeSafe ( camera );
		}

		private void OnExit( WunderCamera camera )
		{
			OnExitInternal ( camera );
			onExit.InvokeSafe ( camera );
		}

		private void OnExitInternal( WunderCamera camera )
		{
			for ( int i = 0, i_max = _modifiers.list.Length; i < i_max; i++ )
			{
				_modifiers.list[ i ].OnExit ( camera );
			}
		}

		private void CaptureCollider()
		{
			if ( null == _collider )
			{
				_collider = GetComponent<Collider2D>();
			}
		}

		[Serializable]
		public class ModifierList : CustomPropertyArray<BaseWunderCameraModifier> { }

	}

}
