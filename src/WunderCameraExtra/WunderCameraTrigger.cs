/*
 * Marks an object as a camera trigger by giving it a fixed tag and layer on Awake, and carries the
 * camera and level that zones read when it touches them.
 */
using UnityEngine;

namespace WunderCameraExtra
{

	public class WunderCameraTrigger : MonoBehaviour
	{
	
		[SerializeField]
		private WunderCameraHelper.TriggerLevelStableEnum _level = ( WunderCameraHelper.TriggerLevelStableEnum ) WunderCameraHelper.TriggerLevel.Lowest;

		[SerializeField]
		private WunderCamera _camera;

		public WunderCamera camera
		{
			get
			{
				return _camera;
			}
			set
			{
				_camera = value;
			}
		}

		public WunderCameraHelper.TriggerLevel level
		{
			get
			{
				return ( WunderCameraHelper.TriggerLevel ) _level;
			}
			set
			{
				_level = ( WunderCameraHelper.TriggerLevelStableEnum ) value;
			}
		}

		private void Awake()
		{
			Init();
		}

		private void Init()
		{
			gameObject.tag = "WunderCameraTrigger";
			gameObject.layer = SmartTagsAndLayers.Layers.WunderCamera.Get;
		}

	}

}
