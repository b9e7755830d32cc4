/*
 * Each time Apply runs, this places the object at the master camera's position plus a fixed
 * offset; Init must run first to cache both transforms.
 */
using UnityEngine;

namespace WunderCameraExtra
{

	[ExecuteInEditMode]
	public class WunderCameraSimplePin : BaseWunderCameraSubordinate
	{

		[SerializeField]
		private Vector3 _offset;

		private Transform _transform;

		private Transform _cameraTransform;

		public override void Apply()
		{
			Vector3 position = _cameraTransform.position + _offset;
			_transform.position = position;
		}

		protected override void Init()
		{
			base.Init();
			_transform = transform;
			_cameraTransform = _master.transform;
		}

	}

}
