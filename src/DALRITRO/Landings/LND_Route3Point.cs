using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// A route of three points (start, middle, end), in the local space of the walker's parent.
	/// </summary>
	public class LND_Route3Point : MonoBehaviour
	{
		[SerializeField]
		private Vector3 _localStartPoint;

		[SerializeField]
		private Vector3 _localMidPoint;

		[SerializeField]
		private Vector3 _localEndPoint;

		public Vector3 localStartPoint
		{
			get { return _localStartPoint; }
		}

		public Vector3 localMidPoint
		{
			get { return _localMidPoint; }
		}

		public Vector3 localEndPoint
		{
			get { return _localEndPoint; }
		}
	}
}
