using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Something that moves the camera: the camera hands itself and its exposed data over in Init
	/// and calls Apply every frame, in list order, after the camera has been fitted.
	/// </summary>
	public abstract class BaseWunderCameraEffector : MonoBehaviour
	{
		protected WunderCamera _master;
		protected WunderCamera.ExposedData _exposedData;

		public void Init(WunderCamera master, WunderCamera.ExposedData exposedData)
		{
			_master = master;
			_exposedData = exposedData;
			Init();
		}

		protected virtual void Init()
		{
		}

		public abstract void Apply();
	}
}
