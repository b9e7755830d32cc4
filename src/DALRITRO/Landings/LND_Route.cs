using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// A walking route given by its two end points, in the local space of the walker's parent.
	/// </summary>
	public class LND_Route : MonoBehaviour
	{
		[SerializeField]
		private Vector3 _localStartPoint;

		[SerializeField]
		private Vector3 _localEndPoint;

		public Vector3 localStartPoint
		{
			get { return _localStartPoint; }
		}

		public Vector3 localEndPoint
		{
			get { return _localEndPoint; }
		}
	}
}
