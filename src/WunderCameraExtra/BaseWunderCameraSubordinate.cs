using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Something that follows the camera: the camera hands itself over in Init and calls Apply
	/// late in every frame while the subordinate is active.
	/// </summary>
	public abstract class BaseWunderCameraSubordinate : MonoBehaviour
	{
		protected WunderCamera _master;

		public void Init(WunderCamera master)
		{
			_master = master;
			Init();
		}

		protected virtual void Init()
		{
		}

		public abstract void Apply();
	}
}
