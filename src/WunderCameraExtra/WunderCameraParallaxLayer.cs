using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// A layer of the scene seen at another depth. Factor is how much the layer keeps to the world
	/// per axis: 1 moves with the world (no parallax), 0 stays with the camera. Each frame the layer
	/// is moved by the camera's move times (1 - factor), so moves made to it by others are kept.
	/// </summary>
	public class WunderCameraParallaxLayer : MonoBehaviour
	{
		[SerializeField]
		private Vector2 _factor = Vector2.one;

		private WunderCamera _camera;
		private Transform _cameraTransform;
		private Transform _transform;
		private Vector3 _prevCameraPosition;

		public WunderCamera camera
		{
			get { return _camera; }
		}

		public Vector2 factor
		{
			get { return _factor; }
			set { _factor = value; }
		}

		public void Init(WunderCamera camera)
		{
			_camera = camera;
			_cameraTransform = camera.transform;
			_transform = transform;
			_prevCameraPosition = _cameraTransform.position;
		}

		public void Apply()
		{
			Vector3 cameraPosition = _cameraTransform.position;
			Vector3 delta = cameraPosition - _prevCameraPosition;
			_prevCameraPosition = cameraPosition;

			if (!isActiveAndEnabled)
			{
				return;
			}

			_transform.position += new Vector3(delta.x * (1f - _factor.x), delta.y * (1f - _factor.y), 0f);
		}

		/// <summary>
		/// How far the layer moves while the camera goes from where it is to x, negated: adding it
		/// to a point of the layer puts that point at x when the camera gets there.
		/// </summary>
		public float GetParallaxOffsetX(float x)
		{
			return (_cameraTransform.position.x - x) * (1f - _factor.x);
		}

		public float GetParallaxOffsetY(float y)
		{
			return (_cameraTransform.position.y - y) * (1f - _factor.y);
		}

		/// <summary>
		/// The other layer's offset at x, measured from this layer's.
		/// </summary>
		public float GetRelativeOffsetX(float x, WunderCameraParallaxLayer other)
		{
			return other.GetParallaxOffsetX(x) - GetParallaxOffsetX(x);
		}
	}
}
